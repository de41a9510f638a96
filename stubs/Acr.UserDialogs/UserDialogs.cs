// Stand-in for Acr.UserDialogs (IUserDialogs, UserDialogs.Instance, ConfirmConfig, ToastConfig,
// ToastPosition). Alerts, confirms, loading and toasts are written to the console and kept in
// Shown. A confirm answers at once with ConfirmAnswer when a test has set it; otherwise the
// phone's screen (the launcher) shows it and answers with the button the user taps, and with no
// screen it answers with its cancel button.
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Threading;
using System.Threading.Tasks;

namespace Acr.UserDialogs
{
    public interface IUserDialogs
    {
        IDisposable Alert(string message, string title = null, string okText = null);

        Task<bool> ConfirmAsync(string message, string title = null, string okText = null, string cancelText = null, CancellationToken? cancelToken = null);

        Task<bool> ConfirmAsync(ConfirmConfig config, CancellationToken? cancelToken = null);

        void ShowLoading(string title = null);

        void HideLoading();

        IDisposable Toast(ToastConfig cfg);
    }

    public class ConfirmConfig
    {
        public string Title { get; set; }

        public string Message { get; set; }

        public string OkText { get; set; } = "Ok";

        public string CancelText { get; set; } = "Cancel";
    }

    public enum ToastPosition
    {
        Bottom,
        Top
    }

    public class ToastConfig
    {
        public ToastConfig(string message)
        {
            Message = message;
        }

        public string Message { get; set; }

        public TimeSpan Duration { get; set; } = TimeSpan.FromSeconds(2.5);

        public Color? MessageTextColor { get; set; }

        public Color? BackgroundColor { get; set; }

        public ToastPosition Position { get; set; }
    }

    public class UserDialogs : IUserDialogs
    {
        static readonly List<string> _shown = new List<string>();

        public static IUserDialogs Instance { get; set; } = new UserDialogs();

        // Set by a test: the button every confirm answers with at once (true = OK).
        public static bool? ConfirmAnswer { get; set; }

        // Set by the launcher: shows a confirm on the phone's screen until one of its buttons is
        // tapped (true = OK).
        public static Func<ConfirmConfig, Task<bool>> Screen { get; set; }

        // What was shown, in order, as written to the console.
        public static IReadOnlyList<string> Shown
        {
            get { lock (_shown) return _shown.ToArray(); }
        }

        public static void ClearShown()
        {
            lock (_shown) _shown.Clear();
        }

        public IDisposable Alert(string message, string title = null, string okText = null)
        {
            Show($"Alert: {title}: {message} [{okText ?? "Ok"}]");
            return new Dismiss();
        }

        public Task<bool> ConfirmAsync(string message, string title = null, string okText = null, string cancelText = null, CancellationToken? cancelToken = null) =>
            ConfirmAsync(new ConfirmConfig
            {
                Message = message,
                Title = title,
                OkText = okText ?? "Ok",
                CancelText = cancelText ?? "Cancel"
            }, cancelToken);

        public Task<bool> ConfirmAsync(ConfirmConfig config, CancellationToken? cancelToken = null)
        {
            cancelToken?.ThrowIfCancellationRequested();
            var shown = $"Confirm: {config.Title}: {config.Message} [{config.OkText}] [{config.CancelText}]";
            if (ConfirmAnswer == null && Screen != null)
            {
                Show(shown);
                return Screen(config);
            }
            var answer = ConfirmAnswer ?? false;
            Show($"{shown} -> {(answer ? config.OkText : config.CancelText)}");
            return Task.FromResult(answer);
        }

        public void ShowLoading(string title = null) => Show($"Loading: {title}");

        public void HideLoading() => Show("Loading hidden");

        public IDisposable Toast(ToastConfig cfg)
        {
            Show($"Toast ({cfg.Position}, {cfg.Duration.TotalSeconds:0.#} s): {cfg.Message}");
            return new Dismiss();
        }

        static void Show(string line)
        {
            lock (_shown) _shown.Add(line);
            Console.WriteLine($"[UserDialogs] {line}");
        }

        sealed class Dismiss : IDisposable
        {
            public void Dispose()
            {
            }
        }
    }
}
