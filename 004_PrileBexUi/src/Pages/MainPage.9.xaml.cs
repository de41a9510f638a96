using Fonts;
using PrileBex.Ui.AppNavigation;
using PrileBex.Ui.Controls;
using PrileBex.Ui.Extensions;
using PrileBex.Ui.Services;
using PrileBex.Ui.ViewModels;
using AsyncAwaitBestPractices;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace PrileBex.Ui.Pages
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class MainPage : BasePage
    {
    }
}
