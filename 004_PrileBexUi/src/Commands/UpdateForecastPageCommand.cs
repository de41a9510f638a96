/*
 * Wraps a ForecastWithRegionData as an IMessage, exposing it read-only through Data.
 */
using PrileBex.Core;
using PrileBex.Ui.Models;

namespace PrileBex.Ui.Commands
{
    public class UpdateForecastPageCommand : IMessage
    {
        public ForecastWithRegionData Data { get; }

        public UpdateForecastPageCommand(
            in ForecastWithRegionData data)
        {
            Data = data;
        }
    }
}
