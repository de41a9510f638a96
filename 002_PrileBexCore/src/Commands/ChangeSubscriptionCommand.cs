namespace PrileBex.Core.Commands
{
    /// <summary>
    /// Tells the weather page that the subscription may have changed.
    /// </summary>
    public class ChangeSubscriptionCommand : IMessage
    {
    }
}
