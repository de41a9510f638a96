// Stand-in for Xamarin.Essentials.FileSystem: the app's data folder. The setting (environment
// variable) ESSENTIALS_APP_DATA names it; otherwise it is the user's personal folder, which is
// where the app's SQLite file goes too.
using System;
using System.IO;

namespace Xamarin.Essentials
{
    public static class FileSystem
    {
        public const string AppDataSetting = "ESSENTIALS_APP_DATA";

        public static string AppDataDirectory
        {
            get
            {
                var folder = Environment.GetEnvironmentVariable(AppDataSetting);
                if (string.IsNullOrWhiteSpace(folder))
                    folder = Environment.GetFolderPath(Environment.SpecialFolder.Personal);
                Directory.CreateDirectory(folder);
                return folder;
            }
        }
    }
}
