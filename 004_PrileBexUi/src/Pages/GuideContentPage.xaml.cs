/*
 * Code-behind for a BasePage whose layout and content are declared in XAML.
 */
using Xamarin.Forms.Xaml;

namespace PrileBex.Ui.Pages
{
    public partial class GuideContentPage : BasePage
    {
        public GuideContentPage()
        {
            InitializeComponent();
        }
    }
}
