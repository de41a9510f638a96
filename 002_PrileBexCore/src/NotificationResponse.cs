using System.Collections.Generic;

namespace PrileBex.Core
{
    /// <summary>
    /// User defined Notification Action
    /// </summary>
    public class NotificationResponse
    {
        /// <summary>
        /// Identifier of the Notificaition
        /// </summary>
        public string Identifier { get; }

        /// <summary>
        /// Notification Data
        /// </summary>
        public IDictionary<string, object> Data { get; }

        /// <summary>
        /// Identifier of the Notification Type
        /// </summary>
        public NotificationCategoryType Type { get; }

        /// <summary>
        /// User Definded Notification Action
        /// </summary>
        /// <param name="data">The Notification Data received</param>
        /// <param name="identifier">The Identifier of the Push Notification <see cref="NotificationUserAction.Id"/></param>
        /// <param name="type">The Type of the Push Notification</param>
        public NotificationResponse(IDictionary<string, object> data, string identifier = "", NotificationCategoryType type = NotificationCategoryType.Default)
        {
            // Identifier defaults to an empty string, so it is null only when null is passed
            // explicitly.
            this.Identifier = identifier;
            // The caller's dictionary is kept by reference, not copied, and null is stored as is.
            this.Data = data;
            this.Type = type;
        }
    }
}
