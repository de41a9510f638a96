using System.Collections.Generic;

namespace PrileBex.Core
{
    /// <summary>
    ///     Implement Push Notification Handler to handle push notification
    ///     events and actions.
    /// </summary>
    public interface IPushNotificationHandler
    {
        /// <summary>
        /// The error arrives as text only, so no exception object is available here.
        /// </summary>
        void OnError(string error);

        void OnOpened(NotificationResponse response);

        /// <summary>
        /// The notification payload is given as raw key/value pairs, and values need casting by
        /// key.
        /// </summary>
        void OnReceived(IDictionary<string, object> parameters);
    }
}
