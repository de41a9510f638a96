/*
 * Xamarin.Forms page whose constructor builds its XAML-declared layout.
 */
using PrileBex.Ui.Controls;
using Xamarin.Forms;

namespace PrileBex.Ui.Pages
{
    public partial class BomRadarPage : BasePage
    {
        public BomRadarPage()
        {
            // Named XAML elements stay null until this call returns.
            InitializeComponent();
        }
    }
}
