namespace PrileBex.Core.Converters
{
    using Newtonsoft.Json;

    /// <summary>
    /// The JSON settings of the weather API classes, shared by Refit and the ToJson methods. One
    /// instance for every user, so a handler set on it (the services set Error) applies to all.
    /// </summary>
    public static class WillyWeatherJsonConverter
    {
        /// <summary>
        /// DateParseHandling.None keeps the feed's time texts exactly as sent.
        /// </summary>
        public static JsonSerializerSettings Settings { get; } = new JsonSerializerSettings
        {
            DateParseHandling = DateParseHandling.None,
            MetadataPropertyHandling = MetadataPropertyHandling.Ignore
        };
    }
}
