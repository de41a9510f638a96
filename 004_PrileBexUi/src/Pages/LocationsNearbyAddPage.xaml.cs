/*
 * Page whose whole UI is defined in its compiled XAML.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace PrileBex.Ui.Pages
{
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class LocationsNearbyAddPage : BasePage
	{
		public LocationsNearbyAddPage()
		{
			// Builds the XAML-defined controls before anything uses them.
			InitializeComponent();
		}
	}
}
