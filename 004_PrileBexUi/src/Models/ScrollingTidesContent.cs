/*
 * Mutable data holder keyed by a Day date, with text fields as strings. PercentageFull is the only
 * numeric member and is a long, unlike the string MoonPercentageFull.
 */
using System;

namespace PrileBex.Ui.Models
{
    public class ScrollingTidesContent
    {
        public DateTime Day { get; set; }
        public string Precis { get; set; }
        public string Wind { get; set; }
        public string Gust { get; set; }
        public string Uv { get; set; }
        public string Height { get; set; }
        public string ApparentTemperature { get; set; }
        public string MoonPercentageFull { get; set; }
        public string MoonPhase { get; set; }
        public long PercentageFull { get; set; }
    }
}
