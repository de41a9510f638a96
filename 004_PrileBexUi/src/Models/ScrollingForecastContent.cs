/*
 * Mutable data holder for one day's scrolling forecast entry. It holds the day as a DateTime, most
 * fields as strings, WindKm as a number, and an Observed flag.
 */
using System;

namespace PrileBex.Ui.Models
{
    public class ScrollingForecastContent
    {
        public DateTime Day { get; set; }
        public string Precis { get; set; }
        public string Wind { get; set; }
        public double WindKm { get; set; }
        public string Gust { get; set; }
        public string Uv { get; set; }
        public string Temperature { get; set; }
        public string ApparentTemperature { get; set; }
        public string Rain { get; set; }
        public string Humidity { get; set; }
        public bool Observed { get; set; }
    }
}
