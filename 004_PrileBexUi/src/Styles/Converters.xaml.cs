/*
 * Code-behind whose constructor loads the Converters XAML markup into each new instance.
 */
using Xamarin.Forms.Xaml;

namespace PrileBex.Ui.Styles
{
  public partial class Converters
  {
    public Converters()
    {
      InitializeComponent();
    }
  }
}
