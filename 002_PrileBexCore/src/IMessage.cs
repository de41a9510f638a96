namespace PrileBex.Core;

/// <summary>
/// Marks a class as a message that IMessenger carries.
/// </summary>
public interface IMessage
{
}
