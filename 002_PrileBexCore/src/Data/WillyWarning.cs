namespace PrileBex.Core.Data
{
    using System.Collections.Generic;
    using Newtonsoft.Json;
    using PrileBex.Core.Converters;

    /// <summary>
    /// One weather warning of a state, from /api/warnings/{state}. Times are text, shown as given.
    /// </summary>
    public class WillyWarning
    {
        [JsonProperty("name")]
        public string Name { get; set; }

        [JsonProperty("code")]
        public string Code { get; set; }

        [JsonProperty("issueDateTime")]
        public string IssueDateTime { get; set; }

        [JsonProperty("expireDateTime")]
        public string ExpireDateTime { get; set; }

        [JsonProperty("warningType")]
        public WarningType WarningType { get; set; }

        [JsonProperty("content")]
        public WarningContent Content { get; set; }

        /// <summary>
        /// The text kept in the warnings cache.
        /// </summary>
        public static string ToJson(List<WillyWarning> warnings) => JsonConvert.SerializeObject(warnings, WillyWeatherJsonConverter.Settings);
    }

    public class WarningType
    {
        [JsonProperty("name")]
        public string Name { get; set; }
    }

    /// <summary>
    /// The full warning as HTML, shown in a web view.
    /// </summary>
    public class WarningContent
    {
        [JsonProperty("html")]
        public string Html { get; set; }
    }
}
