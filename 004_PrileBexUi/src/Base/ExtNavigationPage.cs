using Xamarin.Forms;

namespace PrileBex.Ui.Base
{
    /// <summary>
    /// Navigation page that hosts the app's modal stacks (Locations, Warnings, BOM radar).
    /// </summary>
    public class ExtNavigationPage : NavigationPage
    {
        public ExtNavigationPage(Page root) : base(root)
        {
        }
    }
}
