namespace PrileBex.Core.Commands
{
    /// <summary>
    /// Asks the weather page to scroll the forecast strip to this x position.
    /// </summary>
    public class ScrollToForecastNowCommand : IMessage
    {
        public double X { get; }

        public ScrollToForecastNowCommand(in double x)
        {
            X = x;
        }
    }
}
