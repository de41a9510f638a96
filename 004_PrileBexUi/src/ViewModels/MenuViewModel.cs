/*
 * Drives a side menu, where each tapped label is passed to the navigation container to switch
 * pages, and two labels also open the system share sheet or an email composer. Other code can also
 * switch pages by sending ChangePageCommand messages through the messenger. The container
 * reference is set only when the view appears, so taps or messages before that do nothing, because
 * every call goes through a null check.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using AsyncAwaitBestPractices.MVVM;
using Acr.UserDialogs;
using Xamarin.Essentials;

using PrileBex.Core;
using PrileBex.Core.Commands;
using PrileBex.Core.Services;
using PrileBex.Ui.Navigation;

using FreshMvvm;
using Xamarin.Forms;

namespace PrileBex.Ui.ViewModels
{
    public class MenuViewModel : BasePageModel
    {
        readonly IUserDialogs _userDialogs;

        public IAsyncCommand<string> TappedCommand { get; }

        private string _appName;

        public string AppName
        {
            get => _appName;
            set
            {
                // Ordinal comparison skips the change notification when the value is the same, so
                // bindings are not refreshed for no reason.
                if (string.Equals(_appName, value, StringComparison.Ordinal))
                    return;

                _appName = value;
                RaisePropertyChanged(nameof(AppName));
            }
        }
        /// <summary>
        /// Stays null until ViewIsAppearing runs, and also if the main page is not a
        /// CustomNavigationContainer, because the `as` cast returns null then.
        /// </summary>
        private CustomNavigationContainer _navContainer;

		public MenuViewModel(IMessenger messenger,
                              IUserDialogs userDialogs,
                              IAppInsights appInsights)
                              : base(appInsights)
        {
            _userDialogs = userDialogs;

            AppName = "PrileBex";
     
            TappedCommand = new AsyncCommand<string>(ExecuteTappedCommand);

            // Messages go through the same null-guarded container as taps.
            messenger.Subscribe<ChangePageCommand>(this, (sender, command) =>
            {
                _navContainer?.ChangePage(command.PageName);
            });                                         
        }

        protected override void ViewIsAppearing(object sender, EventArgs e)
        {
            base.ViewIsAppearing(sender, e);

            _navContainer = Application.Current.MainPage as CustomNavigationContainer;
        }

        private async Task ExecuteTappedCommand(string label)
        {
            // Runs for every label, including the share and feedback entries, before the switch
            // looks at the label.
            _navContainer?.ChangePage(label);

            switch (label)
            {
                case "Share PrileBex":

       
                    await Share.RequestAsync(new ShareTextRequest
                    {
                        Uri = "https://forecastapp.example",
                        Text = "Hey I found this awesome weather app on iPhone and Android called PrileBex. Check it out!",
                        Title = "Check out PrileBex app!"

                    });

                    break;
                case "Feedback":

                    try
                    {
                        // The subject labels any platform that is not iOS as Android.
                        await Email.ComposeAsync(new EmailMessage
                        {
                            Subject = $"Feedback on PrileBex v. {AppInfo.VersionString} {(Device.RuntimePlatform == "iOS"? "iOS": "Android")}",
                            Body = "I like the app...I found this app from/by...",
                            To = new List<string> { "support@forecastapp.example"},
                            BodyFormat = EmailBodyFormat.PlainText
                        });
                    }
                    catch
                    {
                        // Any exception from the composer falls back to an alert that gives the
                        // support address.
                        _userDialogs.Alert("Please email us at support@forecastapp.example");
                    }
                    break;
            }
        }
    }
}
