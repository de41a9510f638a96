using System;
using System.Threading.Tasks;
using Firebase.Messaging;
using PrileBex.Core;

namespace PrileBex.Droid.Services
{
    /// <summary>
    /// Push notifications through Firebase Cloud Messaging. The token is empty until registration
    /// has fetched it; a token that differs from the one held raises OnTokenRefresh.
    /// </summary>
    public class PushNotification : IPushNotification
    {
        public IPushNotificationHandler? NotificationHandler { get; set; }

        public event PushNotificationTokenEventHandler? OnTokenRefresh;
        // Raised by notifications arriving from Firebase, which nothing sends here.
#pragma warning disable 0067
        public event PushNotificationResponseEventHandler? OnNotificationOpened;
        public event PushNotificationDataEventHandler? OnNotificationReceived;
        public event PushNotificationDataEventHandler? OnNotificationDeleted;
#pragma warning restore 0067
        public event PushNotificationErrorEventHandler? OnNotificationError;

        public string Token { get; private set; } = "";

        public async Task RegisterForPushNotifications()
        {
            string token;
            try
            {
                token = await FirebaseMessaging.Instance.GetToken();
            }
            catch (Exception e)
            {
                OnNotificationError?.Invoke(this, new PushNotificationErrorEventArgs(PushNotificationErrorType.RegistrationFailed, e.Message));
                return;
            }

            if (token != Token)
            {
                Token = token;
                OnTokenRefresh?.Invoke(this, new PushNotificationTokenEventArgs(token));
            }
        }

        public void UnregisterForPushNotifications()
        {
            FirebaseMessaging.Instance.DeleteToken();
            Token = "";
        }

        /// <summary>
        /// No notification categories are set up, so there are none.
        /// </summary>
        public NotificationUserCategory[] GetUserNotificationCategories()
        {
            return new NotificationUserCategory[0];
        }
    }
}
