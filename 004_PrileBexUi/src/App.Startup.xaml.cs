/*
 * Sets up app-wide state: a default bar colour, the shared services in the FreshIOC container,
 * forwarding of unhandled exceptions to AsyncErrorHandler, and push registration. Push
 * registration first reads a stored device id, then looks up that device's notifications through
 * the resolved INotificationRepository, and registers with the push plugin only when both steps
 * yield something.
 */
using System;
using System.Threading.Tasks;
using PrileBex.Core;
using PrileBex.Core.Commands;
using PrileBex.Core.Models;
using PrileBex.Core.Repository;
using PrileBex.Core.Services;
using Plugin.InAppBilling;
using Xamarin.Essentials;
using FreshMvvm;
using Xamarin.Forms;

namespace PrileBex.Ui
{
    public partial class App : Application
    {
        /// <summary>
        /// A static constructor runs before the first use of App, so BarBackgroundColor already
        /// holds the default blue when anything first reads it.
        /// </summary>
        static App()
        {
            BarBackgroundColor = Color.FromHex("#408ff7");
        }

        /// <summary>
        /// The bar and hero colour of the current weather; tints the other pages too.
        /// </summary>
        public static Color BarBackgroundColor { get; set; }

        /// <summary>
        /// Registers the shared services and repositories. The platform start-up registers ISQLite,
        /// IFeedbackGenerator, IPushNotification and the named HttpClients before the App is made.
        /// </summary>
        private static void RegisterManagers()
        {
            var localSettings = new LocalSettings();
            // SubscriptionViewModel asks for the concrete class, everyone else for the interface.
            FreshIOC.Container.Register<ILocalSettings>(localSettings);
            // Registering the same object a second time means both resolutions share one instance,
            // so settings changes and PropertyChanged subscribers are seen everywhere.
            FreshIOC.Container.Register(localSettings);
            FreshIOC.Container.Register<IMessenger, FormsMessenger>();
            FreshIOC.Container.Register<IAppInsights, AppInsights>();
            FreshIOC.Container.Register<IWeatherRepository, WeatherRepository>();
            FreshIOC.Container.Register<ILocationRepository, LocationRepository>();
            FreshIOC.Container.Register<IWarningsRepository, WarningsRepository>();
            FreshIOC.Container.Register<INotificationRepository, NotificationRepository>();
            FreshIOC.Container.Register<IBomRepository, BomRepository>();
            FreshIOC.Container.Register<IWeatherService, WeatherService>();
            FreshIOC.Container.Register<IBomService, BomService>();
            FreshIOC.Container.Register<IInAppBillingVerifyPurchase, InAppBillingVerifyPurchase>();
        }

        /// <summary>
        /// If ExceptionObject is not an Exception, the 'as' cast gives null and null is passed to
        /// the handler.
        /// </summary>
        private static void CurrentDomainOnUnhandledException(object sender, UnhandledExceptionEventArgs e)
        {
            AsyncErrorHandler.HandleException(e.ExceptionObject as Exception);
        }

        private async Task RegisterPushNotificationsAsync()
        {
            // A missing key returns the empty default, which the whitespace check below turns into
            // an early return without any repository call.
            var deviceId = Preferences.Get("DeviceId", "");
            if (string.IsNullOrWhiteSpace(deviceId))
            {
                return;
            }

            var notificationRepository
                = FreshIOC.Container
                      .Resolve<INotificationRepository>();

            var notifications = await
                notificationRepository.GetMyNotifications(deviceId);

            // A null result, such as a failed lookup, skips push registration, so only devices
            // whose notifications came back are registered.
            if (!notifications.HasValue)
            {
                return;
            }

            await CrossPushNotification.Current.RegisterForPushNotifications();
        }
    }
}
