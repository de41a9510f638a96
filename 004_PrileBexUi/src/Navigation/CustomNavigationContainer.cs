using FreshMvvm;
using PrileBex.Ui.Base;
using PrileBex.Ui.ViewModels;
using Xamarin.Forms;

namespace PrileBex.Ui.Navigation
{
    /// <summary>
    /// The app's root: the side menu (MenuPage) as master, and each added page in its own
    /// navigation page as detail.
    /// </summary>
    public class CustomNavigationContainer : FreshMasterDetailNavigationContainer
    {
        public CustomNavigationContainer()
        {
            Master = FreshPageModelResolver.ResolvePageModel<MenuViewModel>();
        }

        protected override Page CreateContainerPage(Page page)
        {
            return new ExtNavigationPage(page)
            {
                BarBackgroundColor = App.BarBackgroundColor,
                BarTextColor = Color.White
            };
        }

        /// <summary>
        /// Shows the page added under this name and closes the menu. Menu entries that are no page
        /// (share, feedback) change nothing here.
        /// </summary>
        public void ChangePage(string pageName)
        {
            if (Pages.TryGetValue(pageName, out var page))
            {
                Detail = page;
                IsPresented = false;
            }
        }
    }
}
