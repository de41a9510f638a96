/*
 * Implements the core messaging interface over Xamarin.Forms MessagingCenter, keying each message
 * by its type's full name so that Send, Subscribe and Unsubscribe for the same type meet on one
 * channel.
 */
using System;
using PrileBex.Core;

namespace PrileBex.Ui
{
    public class FormsMessenger : IMessenger
    {
        public void Send<TMessage>(TMessage message, object sender = null) where TMessage : IMessage
        {
            if (sender == null)
            {
                // A fresh object stands in for a missing sender, so subscribers always receive a
                // non-null sender.
                sender = new object();
            }
            Xamarin.Forms.MessagingCenter.Send(sender, typeof(TMessage).FullName, message);
        }

        public void Subscribe<TMessage>(object subscriber, Action<object, TMessage> callback) where TMessage : IMessage
        {
            Xamarin.Forms.MessagingCenter.Subscribe(subscriber, typeof(TMessage).FullName, callback);
        }

        public void Unsubscribe<TMessage>(object subscriber) where TMessage : IMessage
        {
            Xamarin.Forms.MessagingCenter.Unsubscribe<object, TMessage>(subscriber, typeof(TMessage).FullName);
        }
    }
}
