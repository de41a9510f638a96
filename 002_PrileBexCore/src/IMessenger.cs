/*
 * Declares a message bus keyed by message type: Subscribe registers a callback per subscriber,
 * Send passes the message and optional sender.
 */
namespace PrileBex.Core;

using System;

public interface IMessenger
{
    void Send<TMessage>(TMessage message, object? sender = null)
        where TMessage : IMessage;

    void Subscribe<TMessage>(object subscriber, Action<object?, TMessage> callback)
        where TMessage : IMessage;

    void Unsubscribe<TMessage>(object subscriber)
        where TMessage : IMessage;
}
