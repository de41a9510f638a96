namespace PrileBex.Core.Commands
{
    /// <summary>
    /// Asks the forecast page to scroll to one day.
    /// </summary>
    public class ScrollToForecastDayCommand : IMessage
    {
        public Days Day { get; }

        public ScrollToForecastDayCommand(in Days day)
        {
            Day = day;
        }
    }
}
