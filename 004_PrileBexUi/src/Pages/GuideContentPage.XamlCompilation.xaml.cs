using PrileBex.Ui.Models;
using PrileBex.Ui.ViewModels;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace PrileBex.Ui.Pages
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class GuideContentPage : BasePage
    {
    }
}
