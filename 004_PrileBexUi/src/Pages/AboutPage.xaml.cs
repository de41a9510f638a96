/*
 * Code-behind for a compiled XAML page whose constructor only loads its declared markup.
 */
using Xamarin.Forms.Xaml;

namespace PrileBex.Ui.Pages
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class AboutPage : BasePage
    {
        public AboutPage()
        {
            InitializeComponent();
        }
    }
}
