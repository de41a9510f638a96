using System;
using System.IO;
using System.Linq;
using System.Net.Http;
using System.Threading;
using System.Threading.Tasks;
using FreshMvvm;
using PrileBex.Core;
using PrileBex.Core.Services;
using PrileBex.Droid;
using PrileBex.Droid.Services;
using Xunit;

namespace PrileBex.Droid.Tests
{
    public class StartTests
    {
        /// <summary>
        /// Started as the launcher starts it, on a fresh install and against the WeatherServer,
        /// SplashActivity hands over to MainActivity, which ends on the places page.
        /// </summary>
        [Fact]
        public async Task FreshInstallStartsOnThePlacesPage()
        {
            var server = WeatherServer.Program.Create(new[] { "0" });
            await server.StartAsync();
            var url = server.Urls.First();
            var data = Path.Combine(Path.GetTempPath(), "prilebex-start-" + Guid.NewGuid().ToString("N"));
            var input = new OpenInput();
            var output = new StringWriter();
            var screen = TextWriter.Synchronized(output);
            var exitCode = -1;
            var phone = new Thread(() => exitCode = Launcher.Program.Run(new[] { "--base-api-url", url, "--bom-api-url", url, "--data", data }, input, screen));
            phone.Start();

            var deadline = DateTime.UtcNow.AddSeconds(60);
            string shown;
            do
            {
                await Task.Delay(100);
                lock (screen)
                {
                    shown = output.ToString();
                }
            }
            while (!shown.Contains("---- Locations ----") && DateTime.UtcNow < deadline && phone.IsAlive);
            input.Close();
            phone.Join(TimeSpan.FromSeconds(30));
            await server.StopAsync();
            Directory.Delete(data, true);

            Assert.Contains("---- Locations ----", shown);
            Assert.Equal(0, exitCode);
            Assert.IsType<PushNotification>(FreshIOC.Container.Resolve<IPushNotification>());
            Assert.IsType<SQLite>(FreshIOC.Container.Resolve<ISQLite>());
            Assert.IsType<FeedbackGenerator>(FreshIOC.Container.Resolve<IFeedbackGenerator>());
            Assert.Equal(new Uri(url), FreshIOC.Container.Resolve<HttpClient>(Constants.BomApiInstanceName).BaseAddress);
            Assert.Equal(new Uri(url), FreshIOC.Container.Resolve<HttpClient>(Constants.BaseApiInstanceName).BaseAddress);
        }

        /// <summary>
        /// The launcher's input: lines never come, it only closes.
        /// </summary>
        class OpenInput : TextReader
        {
            readonly ManualResetEventSlim _closed = new ManualResetEventSlim();

            public override string ReadLine()
            {
                _closed.Wait();
                return null;
            }

            public override void Close() => _closed.Set();
        }
    }
}
