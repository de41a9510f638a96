using System.Net.Http;
using Acr.UserDialogs;
using Android.App;
using Android.OS;
using FreshMvvm;
using PrileBex.Core;
using PrileBex.Core.Commands;
using PrileBex.Core.Services;
using PrileBex.Droid.Services;
using PrileBex.Ui;
using Xamarin.Forms.Platform.Android;
using ScreenOrientation = Android.Content.PM.ScreenOrientation;

namespace PrileBex.Droid
{
    /// <summary>
    /// Started by SplashActivity. The platform classes are registered before the App is built,
    /// because App's constructor resolves services.
    /// </summary>
    [Activity(Label = "PrileBex", Theme = "@style/MainTheme", ScreenOrientation = ScreenOrientation.Portrait)]
    public class MainActivity : FormsAppCompatActivity
    {
        protected override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);

            global::Xamarin.Forms.Forms.Init(this, savedInstanceState);

            FreshIOC.Container.Register<ISQLite, SQLite>();
            FreshIOC.Container.Register<IFeedbackGenerator>(new FeedbackGenerator(this));
            FreshIOC.Container.Register<IPushNotification, PushNotification>();
            // Both APIs are reached through the same handler chain; the services resolve the
            // clients by these names.
            FreshIOC.Container.Register<HttpClient>(BomApiHttpClient.Create(Constants.BaseApiUrl), Constants.BaseApiInstanceName);
            FreshIOC.Container.Register<HttpClient>(BomApiHttpClient.Create(Constants.BomApiUrl), Constants.BomApiInstanceName);
            FreshIOC.Container.Register(UserDialogs.Instance);

            LoadApplication(new App());

            // The pages ask for the colour of the system navigation bar through the messenger.
            FreshIOC.Container.Resolve<IMessenger>().Subscribe<SetUiNavigationBarAppearanceCommand>(this, (sender, command) =>
                Window.SetNavigationBarColor(Android.Graphics.Color.ParseColor(command.Color)));
        }
    }
}
