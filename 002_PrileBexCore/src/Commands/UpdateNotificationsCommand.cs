namespace PrileBex.Core.Commands
{
    /// <summary>
    /// Asks the notification settings to register again, for example after the push token changed.
    /// </summary>
    public class UpdateNotificationsCommand : IMessage
    {
    }
}
