/*
 * Code-behind whose constructor loads the Colors XAML markup into each new instance.
 */
using Xamarin.Forms.Xaml;

namespace PrileBex.Ui.Styles
{
  public partial class Colors
  {
    public Colors()
    {
      InitializeComponent();
    }
  }
}
