/*
 * Declares event tracking plus debug and error logging with a tag, a message and an optional
 * exception.
 */
namespace PrileBex.Core.Services;

using System;

public interface IAppInsights
{
    void Track(in string eventName);

    void Debug(in string tag, in string message, in Exception? exception = null);

    void Error(in string tag, in string message, in Exception? exception = null);
}
