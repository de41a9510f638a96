/*
 * Sets up the app and reacts to its lifecycle. The constructor registers managers, hooks a handler
 * for unhandled exceptions, resolves the messenger and settings from the FreshMvvm container,
 * starts a subscription check without awaiting it, and makes a five-page navigation container the
 * main page. On start and on resume it sets the "AppJustLaunched" preference; on resume it also
 * asks for fresh weather once the cache duration has passed.
 */
using System;
using System.Globalization;
using System.Threading.Tasks;
using AsyncAwaitBestPractices;
using PrileBex.Core;
using PrileBex.Core.Commands;
using PrileBex.Ui.Navigation;
using PrileBex.Ui.ViewModels;
using FreshMvvm;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace PrileBex.Ui
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class App : Application
    {
        private readonly IMessenger _messenger;
        private readonly ILocalSettings _localSettings;

        public App()
        {
            InitializeComponent();
            VersionTracking.Track();

            RegisterManagers();

            AppDomain.CurrentDomain.UnhandledException +=
                CurrentDomainOnUnhandledException;

            // These are resolved only after RegisterManagers has run.
            _messenger = FreshIOC.Container.Resolve<IMessenger>();
            _localSettings = FreshIOC.Container.Resolve<ILocalSettings>();

            // Runs without blocking, so the constructor goes on while the subscription check is
            // still in progress.
            SubscriptionManager.CheckSubscription(_localSettings).SafeFireAndForget();

            CustomNavigationContainer navContainer = new CustomNavigationContainer();
            navContainer.AddPage<MainViewModel>("Weather");
            navContainer.AddPage<NotificationsViewModel>("Notifications");
            navContainer.AddPage<SubscriptionViewModel>("Subscription");
            navContainer.AddPage<GuideViewModel>("Guide");
            navContainer.AddPage<AboutViewModel>("About");

            MainPage = navContainer;

            // Changes the bar color only if the main page is a MasterDetailPage whose detail is a
            // NavigationPage; otherwise the command does nothing. The command's Color is a hex
            // string.
            _messenger.Subscribe<SetHeroBarBackgroundColorCommand>(
                this,
                (sender, command) =>
                {
                    if (Current.MainPage is MasterDetailPage masterDetailPage
                        && masterDetailPage.Detail is NavigationPage navigationPage)
                    {
                        navigationPage.BarBackgroundColor = Color.FromHex(command.Color);
                        navigationPage.BarTextColor = Color.White;
                    }
                });
        }

        protected override void OnStart()
        {
            // Handle when your app starts
            Preferences.Set("AppJustLaunched", true);

            // A token refresh sends an UpdateNotificationsCommand through the messenger.
            CrossPushNotification.Current.OnTokenRefresh += (s, p) => {
                _messenger?.Send(new UpdateNotificationsCommand());
            };

            RegisterPushNotificationsAsync().SafeFireAndForget();
        }

        protected override void OnSleep()
        {
            // Handle when your app sleeps
        }

        protected override void OnResume()
        {
            // Handle when your app resumes
            Preferences.Set("AppJustLaunched", true);

            // If no timestamp is stored, the default parses to DateTimeOffset.MinValue, so the
            // check below passes and fresh weather is requested.
            DateTimeOffset lastAccessedTimestamp = DateTimeOffset.ParseExact(Preferences.Get("LastAccessedTimestamp", DateTimeOffset.MinValue.ToString("O")), "O", CultureInfo.InvariantCulture);
            if (lastAccessedTimestamp.Add(Constants.OnResumeCacheDuration) < DateTimeOffset.UtcNow)
            {
                _messenger?.Send(new GetFreshWeatherCommand());
            }
        }
    }
}
