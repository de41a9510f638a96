namespace PrileBex.Core.Commands
{
    /// <summary>
    /// Asks the weather page to fetch the weather again. Without Force, a hidden page ignores it.
    /// </summary>
    public class GetFreshWeatherCommand : IMessage
    {
        public bool Force { get; }

        public GetFreshWeatherCommand(in bool force = false)
        {
            Force = force;
        }
    }
}
