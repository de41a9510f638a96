/*
 * Code-behind for a XAML page derived from BasePage, adding nothing beyond loading its compiled
 * layout.
 */
using PrileBex.Ui.Controls;
using PrileBex.Ui.ViewModels;
using FFImageLoading.Forms;
using FFImageLoading.Transformations;
using Xamarin.Forms;
using Xamarin.Forms.PlatformConfiguration.iOSSpecific;
using Xamarin.Forms.Xaml;

namespace PrileBex.Ui.Pages
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class WarningsPage : BasePage
    {
		public WarningsPage()
        {
            // Builds the XAML-declared controls; named elements stay null until this returns.
            InitializeComponent();
        }
	}
}
