using System;
using System.Threading.Tasks;
using PrileBex.Core;
using PrileBex.Core.Commands;
using PrileBex.Core.Models;
using PrileBex.Core.Repository;
using Xamarin.Essentials;
using FreshMvvm;
using Xamarin.Forms;

namespace PrileBex.Ui
{
    public partial class App : Application
    {
        static App()
        {
            BarBackgroundColor = Color.FromHex("#408ff7");
        }

        public App()
        {
            InitializeComponent();

            RegisterManagers();

            AppDomain.CurrentDomain.UnhandledException +=
                CurrentDomainOnUnhandledException;

            _messenger = FreshIOC.Container.Resolve<IMessenger>();

            CurrentRuntimeState = RuntimeState.Background;

            _messenger.Subscribe<SetHeroBarBackgroundColorCommand>(
                (sender, command) =>
                {
                    // Without a master-detail root page the colour command is ignored.
                    if (!(Application.Current.MainPage
                        is MasterDetailPage masterDetailPage))
                    {
                        return;
                    }

                    // Only a NavigationPage detail is recoloured; its bar text is always set to
                    // white, whatever colour is requested.
                    if (masterDetailPage.Detail
                        is NavigationPage navigationPage)
                    {
                        navigationPage.BarBackgroundColor =
                            Color.FromHex(command.Color);
                        navigationPage.BarTextColor = Color.White;
                    }
                });

            PushNotificationOperations.TokenChanged +=
                (sender, args) =>
                {
                    // Each token change asks for alert registration to be refreshed.
                    _messenger?.Send(new UpdateNotificationsCommand());
                };
            
            RegisterPushNotificationsAsync();
        }

        private async Task RegisterPushNotificationsAsync()
        {
            // A blank or missing saved DeviceId ends startup registration before any repository
            // call.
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

            // Register for push only when the lookup returned a value for this device.
            if (!notifications.HasValue)
            {
                return;
            }

            await CrossPushNotification.Current.RegisterForPushNotifications();
        }
    }
}
