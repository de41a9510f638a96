/*
 * Xamarin.Forms page whose constructor only loads its XAML layout, adding nothing beyond BasePage.
 */
using PrileBex.Ui.Controls;
using PrileBex.Ui.ViewModels;
using AsyncAwaitBestPractices;
using Xamarin.Forms;

namespace PrileBex.Ui.Pages
{
    public partial class LocationsPage : BasePage
    {
        public LocationsPage()
        {
            InitializeComponent();
        }
    }
}
