namespace PrileBex.Core.Commands
{
    /// <summary>
    /// Asks the weather page to show the place with this saved-location id.
    /// </summary>
    public class ChangeLocationCommand : IMessage
    {
        public long Id { get; }

        public ChangeLocationCommand(in long id)
        {
            Id = id;
        }
    }
}
