namespace PrileBex.Core.Helpers
{
    using System;
    using System.Globalization;
    using NodaTime;
    using NodaTime.Text;

    /// <summary>
    /// The feeds write times as the place's own wall-clock time, "yyyy-MM-dd HH:mm:ss", with no
    /// offset. The time-zone argument is the place's IANA zone (Location.TimeZone).
    /// </summary>
    public static class TimeHelpers
    {
        const string Format = "yyyy-MM-dd HH:mm:ss";
        static readonly LocalDateTimePattern Pattern = LocalDateTimePattern.CreateWithInvariantCulture("uuuu'-'MM'-'dd HH':'mm':'ss");

        /// <summary>
        /// The clock at the place now, whatever the device's own zone.
        /// </summary>
        public static LocalDateTime GetLocationCurrentDateTime(in string timeZone)
        {
            return SystemClock.Instance.GetCurrentInstant().InZone(DateTimeZoneProviders.Tzdb[timeZone]).LocalDateTime;
        }

        /// <summary>
        /// The time as written, for display; its Kind is Unspecified.
        /// </summary>
        public static DateTime LocalTimeToDateTime(this string localTime)
        {
            return DateTime.ParseExact(localTime, Format, CultureInfo.InvariantCulture);
        }

        public static LocalDate LocalTimeToLocalDate(this string localTime, in string timeZone)
        {
            return AtPlace(localTime, timeZone).Date;
        }

        public static LocalTime LocalDateTimeToLocalTime(this string localDateTime, in string timeZone)
        {
            return AtPlace(localDateTime, timeZone).TimeOfDay;
        }

        /// <summary>
        /// Resolved in the place's zone: a time inside the hour skipped when clocks go forward
        /// moves on by that hour, as the place's clocks do.
        /// </summary>
        static LocalDateTime AtPlace(string localTime, string timeZone)
        {
            return Pattern.Parse(localTime).Value.InZoneLeniently(DateTimeZoneProviders.Tzdb[timeZone]).LocalDateTime;
        }
    }
}
