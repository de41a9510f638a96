// Stand-in for Xamarin.Essentials.AppInfo and VersionTracking: the version is the entry
// assembly's; ShowSettingsUI prints what it would open; VersionTracking.Track records each version
// the app has run as in Preferences.
using System;
using System.Linq;
using System.Reflection;

namespace Xamarin.Essentials
{
    public static class AppInfo
    {
        static Assembly App => Assembly.GetEntryAssembly() ?? typeof(AppInfo).Assembly;

        public static string VersionString
        {
            get
            {
                var version = App.GetName().Version ?? new Version(1, 0);
                return $"{version.Major}.{version.Minor}.{Math.Max(version.Build, 0)}";
            }
        }

        public static void ShowSettingsUI() => Console.WriteLine($"[Essentials] Open the settings of {App.GetName().Name}");
    }

    public static class VersionTracking
    {
        const string VersionsKey = "VersionTracking.Versions";

        public static void Track()
        {
            var versions = Preferences.Get(VersionsKey, "").Split('|', StringSplitOptions.RemoveEmptyEntries);
            if (!versions.Contains(AppInfo.VersionString))
                Preferences.Set(VersionsKey, string.Join("|", versions.Append(AppInfo.VersionString)));
        }
    }
}
