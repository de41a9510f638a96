using Xamarin.Forms;

namespace PrileBex.Ui.Pages
{
    /// <summary>
    /// Shared base of the app's pages; FreshMvvm sets its BindingContext to the page model.
    /// </summary>
    public class BasePage : ContentPage
    {
    }
}
