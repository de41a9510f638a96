using System;
using NodaTime;
using PrileBex.Core.Helpers;
using Xunit;

namespace PrileBex.Core.Tests
{
    public class TimeHelpersTests
    {
        [Fact]
        public void CurrentTimeIsThePlaceClock()
        {
            var perthNow = TimeHelpers.GetLocationCurrentDateTime("Australia/Perth").ToDateTimeUnspecified();

            Assert.True(Math.Abs((perthNow - DateTime.UtcNow.AddHours(8)).TotalMinutes) < 1);
        }

        [Fact]
        public void TimeInTheSkippedHourMovesOnAsThePlaceClocksDo()
        {
            // Sydney's clocks went from 2:00 to 3:00 on 6 October 2024.
            Assert.Equal(new LocalTime(3, 30), "2024-10-06 02:30:00".LocalDateTimeToLocalTime("Australia/Sydney"));
            Assert.Equal(new LocalTime(2, 30), "2024-10-06 02:30:00".LocalDateTimeToLocalTime("Australia/Brisbane"));
        }
    }
}
