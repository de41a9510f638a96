/*
 * Backs the about page: the constructor sets the title, hero colour, version text, hero image and
 * credit text once, then seeds four info rows. Three async commands open external pages in the
 * system-preferred browser, and tapped info rows are routed by their title text. Each setter
 * raises change notification only when the value really differs, so bindings are not refreshed for
 * nothing.
 */
using System;
using System.Threading.Tasks;
using AsyncAwaitBestPractices;
using AsyncAwaitBestPractices.MVVM;
using PrileBex.Core.Helpers;
using PrileBex.Core.Services;
using PrileBex.Ui.Models;
using Xamarin.Essentials;
using Xamarin.Forms;
using ImageResourceHelper = PrileBex.Images.ImageResourceHelper;

namespace PrileBex.Ui.ViewModels
{
    public class AboutViewModel : BasePageModel
    {
        private Color _heroColor;
        private string _appVersion;
        private string _heroImage;
        private string _designedBy;
        private ObservableRangeCollection<InfoModel> _infos = new ObservableRangeCollection<InfoModel>();

        public Color HeroColor
        {
            get => _heroColor;
            set
            {
                // Color is a value type, so an equal colour returns early and raises no
                // notification.
                if (_heroColor == value) return;
                _heroColor = value;
                RaisePropertyChanged(nameof(HeroColor));
            }
        }

        public string AppVersion
        {
            get => _appVersion;
            set
            {
                // Ordinal comparison is case-sensitive and culture-free, and two nulls count as
                // equal, so setting null again raises nothing.
                if (string.Equals(_appVersion, value, StringComparison.Ordinal)) return;
                _appVersion = value;
                RaisePropertyChanged(nameof(AppVersion));
            }
        }

        public string HeroImage
        {
            get => _heroImage;
            set
            {
                if (string.Equals(_heroImage, value, StringComparison.Ordinal)) return;
                _heroImage = value;
                RaisePropertyChanged(nameof(HeroImage));
            }
        }

        public string DesignedBy
        {
            get => _designedBy;
            set
            {
                if (string.Equals(_designedBy, value, StringComparison.Ordinal)) return;
                _designedBy = value;
                RaisePropertyChanged(nameof(DesignedBy));
            }
        }

        public ObservableRangeCollection<InfoModel> Infos
        {
            get => _infos;
            set
            {
                // Assigning the instance already held is ignored, and a new instance drops the
                // rows added in the constructor unless the caller re-adds them.
                if (Equals(_infos, value)) return;
                _infos = value;
                RaisePropertyChanged(nameof(Infos));
            }
        }

        public IAsyncCommand<InfoModel> InfoTappedCommand { get; }

        public IAsyncCommand WillyWeatherTappedCommand { get; }

        public IAsyncCommand BomTappedCommand { get; }

        public AboutViewModel(IAppInsights appInsights)
            : base(appInsights)
        {
            Title = "PrileBex";
            // This copies the bar colour at construction, so a later change to the bar colour does
            // not reach this page.
            HeroColor = App.BarBackgroundColor;
            // For example, a version string of 1.4.2 shows as "Version 1.4.2".
            AppVersion = $"Version {AppInfo.VersionString}";
            // The fixed condition gives the same picture on every visit.
            HeroImage = ImageResourceHelper.GetPrecisCodeImage("chance-shower-fine", false);
            DesignedBy = $"Designed and built with ♥ in Melbourne,{Environment.NewLine}by Jordan Sample";

            // The handlers are static because they read no view-model state and only take the
            // tapped row or nothing.
            InfoTappedCommand = new AsyncCommand<InfoModel>(ExecuteInfoTappedCommandAsync);
            WillyWeatherTappedCommand = new AsyncCommand(ExecuteWillyWeatherTappedCommandAsync);
            BomTappedCommand = new AsyncCommand(ExecuteBomTappedCommandAsync);

            // These titles must match the switch cases in ExecuteInfoTappedCommandAsync character
            // for character, or tapping the row does nothing.
            Infos.Add(new InfoModel(1, "Twitter"));
            Infos.Add(new InfoModel(2, "Terms of Use Agreement"));
            Infos.Add(new InfoModel(3, "Privacy Policy"));
            Infos.Add(new InfoModel(4, "Acknowledgements"));
        }

        private static async Task ExecuteInfoTappedCommandAsync(InfoModel info)
        {
            // A title that matches no case falls through with no action and no error, and a null
            // row throws when its Title is read.
            switch (info.Title)
            {
                case "Twitter":
                    await Browser.OpenAsync("https://twitter.com/example_forecast", BrowserLaunchMode.SystemPreferred);
                    break;
                case "Terms of Use Agreement":
                    await Browser.OpenAsync("https://skies.example/terms-of-use.html", BrowserLaunchMode.SystemPreferred);
                    break;
                case "Privacy Policy":
                    await Browser.OpenAsync("https://skies.example/privacy-policy.html", BrowserLaunchMode.SystemPreferred);
                    break;
                case "Acknowledgements":
                    await Browser.OpenAsync("https://skies.example/acknowledgements.html", BrowserLaunchMode.SystemPreferred);
                    break;
            }
        }

        private static async Task ExecuteWillyWeatherTappedCommandAsync()
        {
            // The command awaits the browser launch, so its task completes when the open call
            // returns.
            await Browser.OpenAsync("https://www.willyweather.com/terms.html", BrowserLaunchMode.SystemPreferred);
        }

        private static async Task ExecuteBomTappedCommandAsync()
        {
            await Browser.OpenAsync("http://reg.bom.gov.au/data-access/3rd-party-attribution.shtml", BrowserLaunchMode.SystemPreferred);
        }
    }
}
