using System.Runtime.CompilerServices;
using PrileBex.Ui.Converters;
using PrileBex.Ui.Helpers;
using PrileBex.Ui.Models;
using PrileBex.Ui.Resources;
using PrileBex.Ui.ViewModels;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace PrileBex.Ui.Pages
{
    [XamlFilePath("Pages/ForecastPage.xaml")]
    public partial class ForecastPage : BasePage
    {
    }
}
