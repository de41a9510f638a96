// The phone's part for the Android stand-in (stubs/Android): it starts the activity of
// PrileBex.Droid marked MainLauncher on the main looper, prints the page that is shown (its title,
// toolbar and texts) each time it changes and has settled, taps what shows TEXT for each input
// line "tap TEXT", and closes the app when its input closes.
//
//   dotnet run --project stubs/Launcher -- [--base-api-url URL] [--bom-api-url URL] [--data FOLDER]
//
// --base-api-url and --bom-api-url set the settings naming the app's two base URLs; --data names
// the phone's home folder, which holds the app's personal folder (a new folder is a fresh install).
using System;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using Android.App;
using Android.Content;
using Android.OS;

namespace Launcher
{
    public static class Program
    {
        public const string BaseApiUrlSetting = "PRILEBEX_BASE_API_URL";
        public const string BomApiUrlSetting = "PRILEBEX_BOM_API_URL";

        public static int Main(string[] args) => Run(args, Console.In, Console.Out);

        /// <summary>
        /// Runs the app on the calling thread until the input closes; 1 when the app crashed.
        /// </summary>
        public static int Run(string[] args, TextReader input, TextWriter output)
        {
            for (var i = 0; i < args.Length; i += 2)
            {
                var value = i + 1 < args.Length ? args[i + 1] : throw new ArgumentException($"{args[i]} needs a value.");
                switch (args[i])
                {
                    case "--base-api-url":
                        Environment.SetEnvironmentVariable(BaseApiUrlSetting, value);
                        break;
                    case "--bom-api-url":
                        Environment.SetEnvironmentVariable(BomApiUrlSetting, value);
                        break;
                    case "--data":
                        Environment.SetEnvironmentVariable("HOME", Path.GetFullPath(value));
                        break;
                    default:
                        throw new ArgumentException($"Unknown option {args[i]}.");
                }
            }

            // The app's personal folder exists from its install on, as on the phone.
            Directory.CreateDirectory(Environment.GetFolderPath(Environment.SpecialFolder.Personal, Environment.SpecialFolderOption.DoNotVerify));

            var launcherActivity = Assembly.Load("PrileBex.Droid").GetTypes()
                .Single(t => t.GetCustomAttribute<ActivityAttribute>()?.MainLauncher == true);

            Looper.PrepareMainLooper();
            var looper = Looper.MainLooper;
            var screen = new Screen(output);
            looper.Post(_ => Application.Context.StartActivity(new Intent(Application.Context, launcherActivity)), null);
            using var refresh = new Timer(_ => looper.Post(__ => screen.Refresh(false), null), null, 250, 250);
            new Thread(() =>
            {
                string command;
                while ((command = input.ReadLine()) != null)
                {
                    if (command.StartsWith("tap ", StringComparison.OrdinalIgnoreCase))
                    {
                        var text = command.Substring(4);
                        looper.Post(_ => screen.Tap(text), null);
                    }
                    else if (command.Trim().Length > 0)
                    {
                        output.WriteLine("(the one command is: tap TEXT)");
                    }
                }
                looper.Post(_ =>
                {
                    screen.Refresh(true);
                    ActivityStack.FinishAll();
                    looper.Quit();
                }, null);
            }) { IsBackground = true }.Start();

            try
            {
                Looper.Loop();
                return 0;
            }
            catch (Exception e)
            {
                output.WriteLine($"The app has stopped: {e}");
                return 1;
            }
        }
    }
}
