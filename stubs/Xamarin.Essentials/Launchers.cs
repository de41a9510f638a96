// Stand-in for Xamarin.Essentials.Browser, Share and Email: there is no screen, so each prints
// what it would open. A phone without a mail app (the setting ESSENTIALS_EMAIL=none) cannot
// compose an email: Email.ComposeAsync throws FeatureNotSupportedException.
using System;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace Xamarin.Essentials
{
    public enum BrowserLaunchMode
    {
        SystemPreferred = 0,
        External = 1
    }

    public static class Browser
    {
        public static Task OpenAsync(string uri) => OpenAsync(uri, BrowserLaunchMode.SystemPreferred);

        public static Task OpenAsync(string uri, BrowserLaunchMode launchMode)
        {
            Console.WriteLine($"[Essentials] Open in browser ({launchMode}): {uri}");
            return Task.CompletedTask;
        }
    }

    public class ShareTextRequest
    {
        public string Title { get; set; }

        public string Subject { get; set; }

        public string Text { get; set; }

        public string Uri { get; set; }
    }

    public static class Share
    {
        public static Task RequestAsync(ShareTextRequest request)
        {
            Console.WriteLine($"[Essentials] Share \"{request.Title}\": {request.Text} {request.Uri}");
            return Task.CompletedTask;
        }
    }

    public enum EmailBodyFormat
    {
        PlainText,
        Html
    }

    public class EmailMessage
    {
        public string Subject { get; set; }

        public string Body { get; set; }

        public EmailBodyFormat BodyFormat { get; set; }

        public List<string> To { get; set; } = new List<string>();
    }

    public static class Email
    {
        public static Task ComposeAsync(EmailMessage message)
        {
            if (Environment.GetEnvironmentVariable("ESSENTIALS_EMAIL") == "none")
                throw new FeatureNotSupportedException("No mail app on this device.");
            Console.WriteLine($"[Essentials] Compose email to {string.Join(", ", message.To ?? new List<string>())}: \"{message.Subject}\" {message.Body}");
            return Task.CompletedTask;
        }
    }
}
