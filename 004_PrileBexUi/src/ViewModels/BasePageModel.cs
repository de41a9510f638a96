/*
 * Base page model on FreshMvvm that adds a bindable Title and IsBusy flag and passes exceptions to
 * the injected telemetry service. Both setters notify only on a real change.
 */
using System;
using PrileBex.Core.Services;
using FreshMvvm;

namespace PrileBex.Ui.ViewModels
{
    public class BasePageModel : FreshBasePageModel
    {
        private readonly IAppInsights _appInsights;
        private string _title;
        private bool _isBusy;

        public BasePageModel(IAppInsights appInsights)
        {
            // Kept for LogException, which fails if this is null.
            _appInsights = appInsights;
        }

        public string Title
        {
            get => _title;
            set
            {
                if (string.Equals(_title, value, StringComparison.Ordinal)) return;
                _title = value;
                RaisePropertyChanged(nameof(Title));
            }
        }

        public bool IsBusy
        {
            get => _isBusy;
            set
            {
                if (_isBusy == value) return;
                _isBusy = value;
                RaisePropertyChanged(nameof(IsBusy));
            }
        }

        /// <summary>
        /// The in parameters are passed by read-only reference and handed on unchanged to Error.
        /// </summary>
        public void LogException(in string tag, in string message, Exception ex)
        {
            _appInsights.Error(tag, message, ex);
        }
    }
}
