// Stand-in for Xamarin.Essentials.Preferences: values kept in preferences.json in the app's data
// folder, written in the invariant culture.
using System;
using System.Globalization;

namespace Xamarin.Essentials
{
    public static class Preferences
    {
        static readonly SettingsFile _store = new SettingsFile("preferences.json");

        public static string Get(string key, string defaultValue) => _store.Get(key) ?? defaultValue;

        public static bool Get(string key, bool defaultValue) => Read(key, defaultValue, bool.Parse);

        public static int Get(string key, int defaultValue) => Read(key, defaultValue, s => int.Parse(s, CultureInfo.InvariantCulture));

        public static long Get(string key, long defaultValue) => Read(key, defaultValue, s => long.Parse(s, CultureInfo.InvariantCulture));

        public static double Get(string key, double defaultValue) => Read(key, defaultValue, s => double.Parse(s, CultureInfo.InvariantCulture));

        public static void Set(string key, string value) => _store.Set(key, value);

        public static void Set(string key, bool value) => _store.Set(key, value.ToString());

        public static void Set(string key, long value) => _store.Set(key, value.ToString(CultureInfo.InvariantCulture));

        public static void Set(string key, double value) => _store.Set(key, value.ToString("R", CultureInfo.InvariantCulture));

        static T Read<T>(string key, T defaultValue, Func<string, T> parse)
        {
            var text = _store.Get(key);
            return text == null ? defaultValue : parse(text);
        }
    }
}
