using System;
using System.Collections.Concurrent;
using System.IO;
using System.Linq;
using System.Net.Http;
using System.Reflection;
using System.Threading;
using System.Threading.Tasks;
using Android.OS;
using Microsoft.AspNetCore.Builder;
using Plugin.InAppBilling;
using PrileBex.Core;
using Xamarin.Forms;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace PrileBex.Jobs.Tests
{
    /// <summary>
    /// The app run as the launcher runs it, on a fresh install, against the WeatherServer (with its
    /// test hooks) on 127.0.0.1: a test taps and reads the printed pages as a user does. One server
    /// serves every test of the process, since the app reads its base URLs once.
    /// </summary>
    public sealed class Phone : IDisposable
    {
        static readonly WebApplication Server = StartServer();
        public static readonly string Url = Server.Urls.First();
        public static readonly HttpClient ServerClient = new HttpClient { BaseAddress = new Uri(Url) };
        static readonly string Home = Directory.CreateTempSubdirectory("prilebex-jobs-").FullName;

        readonly BlockingCollection<string> _input = new BlockingCollection<string>();
        readonly StringWriter _output = new StringWriter();
        readonly TextWriter _screen;
        readonly Thread _thread;
        int _seen;

        static WebApplication StartServer()
        {
            var server = WeatherServer.Program.Create(new[] { "0" });
            server.StartAsync().GetAwaiter().GetResult();
            // Set before anything reads Constants, which reads its base URLs once.
            Environment.SetEnvironmentVariable("PRILEBEX_BASE_API_URL", server.Urls.First());
            Environment.SetEnvironmentVariable("PRILEBEX_BOM_API_URL", server.Urls.First());
            return server;
        }

        /// <param name="position">the phone's position as "latitude,longitude", or none</param>
        public Phone(string position = null)
        {
            // A fresh install: the app's files of an earlier test are gone (with the connections
            // sqlite-net keeps open to them), the store and the server's billing verification
            // answer unpaid again.
            SQLite.SQLiteAsyncConnection.ResetPool();
            foreach (var entry in new DirectoryInfo(Home).EnumerateFileSystemInfos())
                (entry as DirectoryInfo)?.Delete(true);
            foreach (var file in new DirectoryInfo(Home).EnumerateFiles("*", SearchOption.AllDirectories))
                file.Delete();
            Environment.SetEnvironmentVariable("ESSENTIALS_GEOLOCATION", position);
            CrossInAppBilling.Reset();
            Acr.UserDialogs.UserDialogs.ClearShown();
            // A confirm answers cancel at once unless the test answers otherwise.
            Acr.UserDialogs.UserDialogs.ConfirmAnswer = false;
            WeatherServer.Program.BillingValid = false;
            Constants.IsSubscriptionActive = false;
            // The earlier test's app is gone with its process on a phone; here its page models
            // would still hear the new app's messages.
            var clear = typeof(MessagingCenter).GetMethod("ClearSubscribers", BindingFlags.NonPublic | BindingFlags.Static | BindingFlags.Instance);
            clear.Invoke(clear.IsStatic ? null : MessagingCenter.Instance, null);

            _screen = TextWriter.Synchronized(_output);
            _thread = new Thread(() => ExitCode = Launcher.Program.Run(new[] { "--base-api-url", Url, "--bom-api-url", Url, "--data", Home }, new QueueReader(_input), _screen));
            _thread.Start();
        }

        public int ExitCode { get; private set; } = -1;

        /// <summary>
        /// Everything printed so far.
        /// </summary>
        public string Output
        {
            get
            {
                lock (_screen)
                    return _output.ToString();
            }
        }

        /// <summary>
        /// Waits until a page printed since the last wait shows every text, and returns that page.
        /// </summary>
        public string WaitFor(params string[] texts)
        {
            var deadline = DateTime.UtcNow.AddSeconds(30);
            while (true)
            {
                var output = Output;
                var pages = output.Substring(_seen).Split("---- ").Skip(1);
                var page = pages.LastOrDefault(p => texts.All(t => p.Contains(t, StringComparison.OrdinalIgnoreCase)));
                if (page != null)
                {
                    _seen = output.Length;
                    return "---- " + page;
                }
                if (DateTime.UtcNow > deadline || !_thread.IsAlive)
                    throw new Xunit.Sdk.XunitException($"No page showed {string.Join(", ", texts)}. The phone printed:\n{output}");
                Thread.Sleep(100);
            }
        }

        public void Tap(string text) => _input.Add("tap " + text);

        /// <summary>
        /// Waits until the condition holds, as long as a page may take to show; false if it never does.
        /// </summary>
        public static bool Until(Func<bool> done)
        {
            for (var deadline = DateTime.UtcNow.AddSeconds(30); !done(); Thread.Sleep(100))
                if (DateTime.UtcNow > deadline)
                    return false;
            return true;
        }

        /// <summary>
        /// Waits for a dialog or toast holding the text: the dialogs' stand-in keeps those it showed.
        /// </summary>
        public static void Shows(string text) =>
            Assert.True(Until(() => Acr.UserDialogs.UserDialogs.Shown.Any(s => s.Contains(text))), $"No dialog showed {text} in:\n{string.Join("\n", Acr.UserDialogs.UserDialogs.Shown)}");

        /// <summary>
        /// From the first page of a fresh install: adds the capital city and shows its weather.
        /// </summary>
        public string ShowWeather(string place)
        {
            WaitFor("Add Location");
            Tap("Add Location");
            WaitFor("Capital Cities", place);
            Tap(place);
            WaitFor("Locations ----", place);
            Tap(place);
            return WaitFor(place + " ----", "7 day weather forecast");
        }

        /// <summary>
        /// From the weather page: the store sells the subscription (SetStorePaid) and the app's own
        /// purchase path, Menu > Subscription > Subscribe now, subscribes.
        /// </summary>
        public void Subscribe()
        {
            SetStorePaid();
            Tap("Menu");
            WaitFor("Subscription", "Feedback");
            Tap("Subscription");
            WaitFor("Subscribe now", "$1.99/month");
            Tap("Subscribe now");
            WaitFor("Thank you for subscribing");
            Shows("Thank you for subscribing");
        }

        /// <summary>
        /// Runs what a test does on the shown app (typing, swiping ...) on the app's main thread.
        /// </summary>
        public T OnMain<T>(Func<Page, T> action)
        {
            var done = new TaskCompletionSource<T>();
            Looper.MainLooper.Post(_ =>
            {
                try
                {
                    var page = Xamarin.Forms.Application.Current.MainPage;
                    done.SetResult(action(page));
                }
                catch (Exception e)
                {
                    done.SetException(e);
                }
            }, null);
            return done.Task.GetAwaiter().GetResult();
        }

        /// <summary>
        /// The test's own call, after the phone is started: the store sells the subscription and the server verifies it as paid.
        /// The app's own purchase path then subscribes.
        /// </summary>
        public static void SetStorePaid()
        {
            // Reading Url starts the server first: it points the app's base URLs at itself before
            // Constants is read.
            _ = Url;
            WeatherServer.Program.BillingValid = true;
            CrossInAppBilling.AddProduct(Constants.SubscriptionProductId, "$1.99");
        }

        public void Dispose()
        {
            _input.CompleteAdding();
            _thread.Join(TimeSpan.FromSeconds(30));
        }

        class QueueReader : TextReader
        {
            readonly BlockingCollection<string> _lines;

            public QueueReader(BlockingCollection<string> lines)
            {
                _lines = lines;
            }

            public override string ReadLine() => _lines.TryTake(out var line, Timeout.Infinite) ? line : null;
        }
    }
}
