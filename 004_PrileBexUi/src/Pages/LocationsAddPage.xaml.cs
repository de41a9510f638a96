/*
 * Code-behind for a XAML-compiled page whose only logic is loading its markup.
 */
using PrileBex.Ui.ViewModels;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace PrileBex.Ui.Pages
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class LocationsAddPage : BasePage
    {
        /// <summary>
        /// InitializeComponent builds the controls declared in the page's XAML.
        /// </summary>
        public LocationsAddPage() =>
            InitializeComponent();
    }
}
