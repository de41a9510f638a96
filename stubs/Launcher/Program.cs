// The phone's part for the Android stand-in (stubs/Android): it starts the activity of
// PrileBex.Droid marked MainLauncher on the main looper, prints the page that is shown (its title,
// toolbar and texts) each time it changes and has settled, and closes the app when its input
// closes. Its input lines are the phone's gestures: "tap TEXT" taps what shows TEXT, "hold TEXT"
// holds a list row to show its context actions, "back" presses the back button, "pull" pulls the
// page to refresh. A confirm shows on the screen until one of its buttons is tapped.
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
using System.Threading.Tasks;
using Acr.UserDialogs;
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
            UserDialogs.Screen = config =>
            {
                var answer = new TaskCompletionSource<bool>(TaskCreationOptions.RunContinuationsAsynchronously);
                looper.Post(_ => screen.Confirm(config, answer), null);
                return answer.Task;
            };
            new Thread(() =>
            {
                string command;
                while ((command = input.ReadLine()) != null)
                {
                    var words = command.Trim().Split(' ', 2);
                    Action<Screen> gesture = words[0].ToLowerInvariant() switch
                    {
                        "tap" when words.Length > 1 => s => s.Tap(words[1]),
                        "hold" when words.Length > 1 => s => s.Hold(words[1]),
                        "back" => s => s.Back(),
                        "pull" => s => s.Pull(),
                        _ => null
                    };
                    if (gesture != null)
                    {
                        looper.Post(_ => gesture(screen), null);
                    }
                    else if (command.Trim().Length > 0)
                    {
                        output.WriteLine("(the commands are: tap TEXT, hold TEXT, back, pull)");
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
