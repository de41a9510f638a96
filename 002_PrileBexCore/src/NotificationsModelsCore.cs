using System;
using System.Collections.Generic;

namespace PrileBex.Core
{
        /// <summary>
        /// Push Notification Action Class
        /// </summary>
        public class NotificationUserCategory
        {
            /// <summary>
            /// Are the identifier of the notifications types
            /// </summary>
            public string Category { get; }

            /// <summary>
            /// Is the List of all actions associated to the types
            /// </summary>
            public List<NotificationUserAction> Actions { get; }

            /// <summary>
            /// Represents the Type of the Notification Action Category
            /// </summary>
            public NotificationCategoryType Type { get; }

            /// <summary>
            /// User defined notification category
            /// </summary>
            /// <param name="category">is the Identifier of the notifications types</param>
            /// <param name="actions">Is the List of all actions associated to the types</param>
            /// <param name="type">Type of the NotificationCategory</param>
            public NotificationUserCategory(string category, List<NotificationUserAction> actions, NotificationCategoryType type = NotificationCategoryType.Default)
            {
                // Values are stored as given, with no null checks. The actions list is the
                // caller's own instance, so later changes to it show here.
                this.Category = category;
                this.Actions = actions;
                // Type is NotificationCategoryType.Default when the caller omits it.
                this.Type = type;
            }
        }

        /// <summary>
        /// Represents an User defined Notification Action Class
        /// </summary>
        public class NotificationUserAction
        {
            /// <summary>
            /// Is the identifer of the action
            /// </summary>
            public string Id { get; }

            /// <summary>
            /// Is the title of the action (used for iOS)
            /// </summary>
            public string Title { get; }

            /// <summary>
            /// Represents the type of action
            /// </summary>
            public NotificationActionType Type { get; }

            /// <summary>
            /// Is the icon identifier of the action notification (used for Andriod)
            /// </summary>
            public string Icon { get; }

            /// <summary>
            /// User defined notification action
            /// </summary>
            /// <param name="id">is the Identifer of the action</param>
            /// <param name="title">Is the title of the action (used for iOS)</param>
            /// <param name="type">Represents the type of action</param>
            /// <param name="icon">Is the icon identifier of the action notification (used for Andriod)</param>
            public NotificationUserAction(string id, string title, NotificationActionType type = NotificationActionType.Default, string icon = "")
            {
                // All four values are stored as given. Id and title are not checked for null or
                // empty.
                this.Id = id;
                this.Title = title;
                this.Type = type;
                // Icon defaults to an empty string, not null.
                this.Icon = icon;
            }
        }

        /// <summary>
        /// EventArgs Class for <see cref="IPushNotification.OnTokenRefresh"/>
        /// </summary>
        public class PushNotificationTokenEventArgs : EventArgs
        {
            /// <summary>
            /// The Push Notifcation Token
            /// </summary>
            public string Token { get; }

            /// <summary>
            /// Raised to a registered <see cref="IPushNotification.OnTokenRefresh"/>
            /// At this event the Push Notification Token is provided to register that device at your Notification Hub
            /// </summary>
            /// <param name="token">The Push Notifcation Token</param>
            public PushNotificationTokenEventArgs(string token)
            {
                // The token is stored as given, and a null token is passed on unchanged.
                this.Token = token;
            }
        }

        /// <summary>
        /// EventArgs Class for <see cref="IPushNotification.OnNotificationError"/>
        /// </summary>
        public class PushNotificationErrorEventArgs : EventArgs
        {
            /// <summary>
            /// The Type defining the Source of the Error
            /// </summary>
            public PushNotificationErrorType Type;

            /// <summary>
            /// The Error Message
            /// </summary>
            public string Message { get; }
            
            /// <summary>
            /// Raised to a registered <see cref="IPushNotification.OnNotificationError"/>
            /// </summary>
            public PushNotificationErrorEventArgs(PushNotificationErrorType type, string message)
            {
                // Type is a public field, so a handler can overwrite it after construction, unlike
                // the read-only Message.
                this.Type = type;
                this.Message = message;
            }
        }

        /// <summary>
        /// EventArgs Class for <see cref="IPushNotification.OnNotificationReceived"/>
        /// </summary>
        public class PushNotificationDataEventArgs : EventArgs
        {
            /// <summary>
            /// The Notification Data
            /// </summary>
            public IDictionary<string, object> Data { get; }
            
            /// <summary>
            /// Raised to a registered <see cref="IPushNotification.OnNotificationReceived"/>
            /// </summary>
            public PushNotificationDataEventArgs(IDictionary<string, object> data)
            {
                // The dictionary is stored by reference, not copied. Changes made by the sender or
                // by any handler are seen by all handlers.
                this.Data = data;
            }
        }

        /// <summary>
        /// EventArgs Class for <see cref="IPushNotification.OnNotificationOpened"/>
        /// </summary>
        public class PushNotificationResponseEventArgs : EventArgs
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
            /// Raised to a registered <see cref="IPushNotification.OnNotificationOpened"/>
            /// </summary>
            public PushNotificationResponseEventArgs(IDictionary<string, object> data, string identifier = "", NotificationCategoryType type = NotificationCategoryType.Default)
            {
                // Same parameters and defaults as NotificationResponse. An omitted identifier is
                // an empty string, not null.
                this.Identifier = identifier;
                // Data is stored by reference, not copied.
                this.Data = data;
                this.Type = type;
            }
        }
}
