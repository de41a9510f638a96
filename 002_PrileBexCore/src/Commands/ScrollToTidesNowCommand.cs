namespace PrileBex.Core.Commands
{
    /// <summary>
    /// Asks the weather page to scroll the tides strip to this x position.
    /// </summary>
    public class ScrollToTidesNowCommand : IMessage
    {
        public double X { get; }

        public ScrollToTidesNowCommand(in double x)
        {
            X = x;
        }
    }
}
