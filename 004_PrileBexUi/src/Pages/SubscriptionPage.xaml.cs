/*
 * A BasePage whose constructor only builds its XAML-declared layout.
 */
using Xamarin.Forms;

namespace PrileBex.Ui.Pages
{
  public partial class SubscriptionPage : BasePage
  {
    public SubscriptionPage()
    {
      InitializeComponent();
    }
  }
}
