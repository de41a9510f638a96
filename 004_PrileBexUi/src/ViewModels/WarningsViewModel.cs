/*
 * Shows the weather warnings for the user's saved state in a modal list. Init records the view,
 * asks the messenger to restyle the navigation bar and starts BindWarnings without awaiting it,
 * and the refresh command reruns the same load. BindWarnings reads the state code from
 * preferences, fetches warnings through the weather service and turns each one into a WarningModel
 * with a two-line formatted summary. Tapping a warning pushes a detail page built from that model,
 * and closing cancels the shared token, restores the last location through the messenger and pops
 * the modal.
 */
namespace PrileBex.Ui.ViewModels
{
    using System;
    using System.Collections.Generic;
    using System.Threading;
    using System.Threading.Tasks;
    using AsyncAwaitBestPractices;
    using AsyncAwaitBestPractices.MVVM;
    using PrileBex.Core;
    using PrileBex.Core.Commands;
    using PrileBex.Core.Helpers;
    using PrileBex.Core.Services;
    using PrileBex.Ui.Models;
    using FreshMvvm;
    using Xamarin.Essentials;
    using Xamarin.Forms;

    public class WarningsViewModel : BasePageModel
    {
        /// <summary>
        /// Maps the state code stored in preferences to the heading shown in State; a code not
        /// listed here makes the lookup in BindWarnings throw.
        /// </summary>
        private static readonly Dictionary<string, string> StateToName = new Dictionary<string, string>
        {
            { "ACT", "Australian Capital Territory" },
            { "NSW", "New South Wales" },
            { "NT", "Northern Territory" },
            { "OFFSHORE", "Offshore Territories" },
            { "QLD", "Queensland" },
            { "SA", "South Australia" },
            { "TAS", "Tasmania" },
            { "VIC", "Victoria" },
            { "WA", "Western Australia" }
        };

        private readonly IWeatherService _weatherService;

        private readonly IMessenger _messenger;

        private readonly IAppInsights _appInsights;

        /// <summary>
        /// One source is shared by every fetch and is cancelled when the modal closes, so any fetch
        /// still running at that point is asked to stop.
        /// </summary>
        private readonly CancellationTokenSource _cancellationToken;

        private string _state;

        private bool _isRefreshing;

        /// <summary>
        /// Starts true so the empty-state view stays hidden until a load actually finds nothing.
        /// </summary>
        private bool _hasWarnings = true;

        public WarningsViewModel(IWeatherService weatherService, IMessenger messenger, IAppInsights appInsights)
            : base(appInsights)
        {
            this._weatherService = weatherService;

            this._messenger = messenger;

            this._appInsights = appInsights;

            this._cancellationToken = new CancellationTokenSource();

            this.Warnings = new ObservableRangeCollection<WarningModel>();
            // Lets the collection be changed off the UI thread: each access the bindings make runs
            // under a lock on the collection itself.
            BindingBase.EnableCollectionSynchronization(this.Warnings, null, (collection, context, accessMethod, writeAccess) =>
            {
                lock (collection)
                {
                    accessMethod?.Invoke();
                }
            });

            this.CloseModalTappedCommand = new AsyncCommand(this.ExecuteCloseModalTappedAsync, onException: ex => LogException(nameof(WarningsViewModel), "Calling CloseModalTappedCommand", ex));
            this.WarningTappedCommand = new AsyncCommand<WarningModel>(this.ExecuteWarningTappedCommandAsync, onException: ex => LogException(nameof(WarningsViewModel), "Calling LocationTappedCommand", ex));
            this.RefreshWarningsCommand = new AsyncCommand(this.ExecuteRefreshWarningsCommandAsync, onException: ex => LogException(nameof(WarningsViewModel), "Calling CloseModalTappedCommand", ex));

            this.Title = "Warnings";
        }

        public string State
        {
            get => this._state;

            set
            {
                if (string.Equals(this._state, value, StringComparison.Ordinal))
                {
                    return;
                }

                this._state = value;
                this.RaisePropertyChanged();
            }
        }

        public bool IsRefreshing
        {
            get => this._isRefreshing;

            set
            {
                if (this._isRefreshing == value)
                {
                    return;
                }

                this._isRefreshing = value;
                this.RaisePropertyChanged();
            }
        }

        public IAsyncCommand CloseModalTappedCommand { get; }

        public ObservableRangeCollection<WarningModel> Warnings { get; }

        public bool HasWarnings
        {
            get => this._hasWarnings;

            set
            {
                if (this._hasWarnings == value)
                {
                    return;
                }

                this._hasWarnings = value;
                this.RaisePropertyChanged();
            }
        }

        public IAsyncCommand<WarningModel> WarningTappedCommand { get; }

        public IAsyncCommand RefreshWarningsCommand { get; }

        public override void Init(object initData)
        {
            base.Init(initData);
            this._appInsights.Track(this.Title);

            this._messenger.Send(new SetUiNavigationBarAppearanceCommand("#000000"));
            // Init returns without waiting for the load to finish.
            BindWarnings().SafeFireAndForget();
        }

        private async Task BindWarnings()
        {
            // Defaults to NSW when no state has been saved, so a first run shows "New South
            // Wales".
            var state = Preferences.Get("CurrentState", "NSW");
            this.State = StateToName[state];

            this.IsRefreshing = true;
            // Reset before each load so an earlier empty result does not keep the empty view
            // showing during a refresh.
            this.HasWarnings = true;

            // Only the first element of the returned tuple is used; the list is cleared after the
            // await, so the old items stay visible while the fetch runs.
            var (warnings, _) = await this._weatherService.GetWarningsForState(state, cancellationToken: this._cancellationToken.Token);
            this.Warnings.Clear();

            // A missing value and an empty list both end with HasWarnings set to false.
            if (warnings.HasValue && warnings.Value.Count > 0)
            {
                var warningModels = new List<WarningModel>();
                foreach (var warning in warnings.Value)
                {
                    // The summary is the warning name in one style, a line break, then the warning
                    // type name in another, with a null type name shown as empty; both styles must
                    // exist in the application resources or the lookup throws.
                    var warningSummary = new FormattedString();
                    warningSummary.Spans.Add(new Span { Text = warning.Name, Style = (Style)Application.Current.Resources["StyleForecastRegionPrecis"] });
                    warningSummary.Spans.Add(new Span { Text = Environment.NewLine });
                    warningSummary.Spans.Add(new Span { Text = warning.WarningType.Name ?? string.Empty, Style = (Style)Application.Current.Resources["StyleForecastRegionName"] });

                    warningModels.Add(new WarningModel
                    {
                        Code = warning.Code,
                        ExpireDateTime = warning.ExpireDateTime,
                        IssueDateTime = warning.IssueDateTime,
                        LongHtmlDescription = warning.Content.Html,
                        ShortDescription = warning.Name,
                        WarningTypeName = warning.WarningType.Name,
                        WarningSummary = warningSummary
                    });
                }

                this.Warnings.AddRange(warningModels);
            }
            else
            {
                this.HasWarnings = false;
            }

            // Need to give the collection binding time to refresh its display
            if (Device.RuntimePlatform == Device.Android)
            {
                await Task.Delay(250);
            }

            // Cleared only at the end, after the Android delay, so the refresh indicator stops
            // once the list has had time to redraw.
            this.IsRefreshing = false;
        }

        private async Task ExecuteRefreshWarningsCommandAsync()
        {
            this._appInsights.Track("Warnings Refresh");
            await this.BindWarnings();
        }

        private async Task ExecuteWarningTappedCommandAsync(WarningModel warning)
        {
            this._appInsights.Track("Warning Tapped");
            // The tapped model becomes the initData for WarningsDetailViewModel.Init, which builds
            // the detail page from it.
            var newPage = FreshPageModelResolver.ResolvePageModel<WarningsDetailViewModel>(warning);
            await this.CurrentPage.Navigation.PushAsync(newPage);
        }

        private async Task ExecuteCloseModalTappedAsync()
        {
            this._appInsights.Track("Warnings Closed");

            // Falls back to Constants.NoCurrentLocationId when no location has been saved.
            var lastLocation = Preferences.Get("CurrentLocation", Constants.NoCurrentLocationId);
            this._messenger.Send(new ChangeLocationCommand(lastLocation));
            this._cancellationToken.Cancel();

            // Detaching the binding context and toolbar items before popping means the page no
            // longer binds to this view model once it is closed.
            this.CurrentPage.BindingContext = null;
            this.CurrentPage.ToolbarItems?.Clear();

            await this.CoreMethods.PopPageModel(modal: true, animate: true);
        }
    }
}
