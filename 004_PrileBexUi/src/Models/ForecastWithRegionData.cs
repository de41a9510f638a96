/*
 * Holds one location's weekly forecast together with the day to scroll to, the issue dates of the
 * forecast and of the region precis, and the maximum and minimum forecast values. Everything is
 * set once in the constructor and exposed through get-only properties.
 */
using System;
using System.Collections.Generic;

using PrileBex.Core.Commands;

namespace PrileBex.Ui.Models
{
    public class ForecastWithRegionData
    {
        public ForecastWithRegionData(string location,
                                      List<WeekForecast> weekForecast,
                                      Days scrollToForecastDay,
                                      DateTime forecastIssueDate,
                                      DateTime regionPrecisIssueDate,
                                      double maxForecastValue,
                                      double minForecastValue)
        {
            Location = location ?? throw new ArgumentNullException(nameof(location));
            // Only location is null-checked. The list is stored as the same reference, so later
            // changes made to that list through another reference show through WeekForecast.
            WeekForecast = weekForecast;
            ScrollToForecastDay = scrollToForecastDay;
            ForecastIssueDate = forecastIssueDate;
            RegionPrecisIssueDate = regionPrecisIssueDate;
            MaxForecastValue = maxForecastValue;
            MinForecastValue = minForecastValue;
        }

        public string Location { get; }
        public List<WeekForecast> WeekForecast { get; }
        public Days ScrollToForecastDay { get; }
        public DateTime ForecastIssueDate { get; }
        public DateTime RegionPrecisIssueDate { get; }
        public double MaxForecastValue { get; }
        public double MinForecastValue { get; }
    }
}
