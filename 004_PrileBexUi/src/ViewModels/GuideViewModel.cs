/*
 * Builds a fixed list of five guide topics and opens a GuideContentViewModel for the one that is
 * tapped. The constructor fills Guides in id order, and GuideTappedCommand pushes the content page
 * model with the tapped item's title as its init data. The content page then switches on that
 * title to pick its section.
 */
using System.Threading.Tasks;
using AsyncAwaitBestPractices.MVVM;
using PrileBex.Core;
using PrileBex.Core.Commands;
using PrileBex.Core.Helpers;
using PrileBex.Core.Services;
using PrileBex.Ui.Models;

namespace PrileBex.Ui.ViewModels
{
    public class GuideViewModel : BasePageModel
    {
        private readonly IMessenger _messenger;
        /// <summary>
        /// Set at declaration so that Guides is not null when the constructor adds to it.
        /// </summary>
        private ObservableRangeCollection<InfoModel> _guides = new ObservableRangeCollection<InfoModel>();
        public ObservableRangeCollection<InfoModel> Guides
        {
            get => _guides;
            set
            {
                if (Equals(_guides, value))
                    return;

                _guides = value;
                RaisePropertyChanged(nameof(Guides));
            }
        }

        public IAsyncCommand<InfoModel> GuideTappedCommand { get; }

        public GuideViewModel(IMessenger messenger, IAppInsights appInsights) : base(appInsights)
        {
            _messenger = messenger;

            Title = "Guide";

            GuideTappedCommand = new AsyncCommand<InfoModel>(ExecuteGuideTappedCommandAsync);

            // These titles must equal the case labels in GuideContentViewModel.Init exactly; if
            // one changes only here, its content page gets no flag set.
            Guides.Add(new InfoModel(1, "Top Observational Area"));
            Guides.Add(new InfoModel(2, "Forecast"));
            Guides.Add(new InfoModel(3, "Scrolling Forecast"));
            Guides.Add(new InfoModel(4, "Locations"));
            Guides.Add(new InfoModel(5, "Swiping Between Locations"));
        }

        protected override void ViewIsAppearing(object sender, System.EventArgs e)
        {
            base.ViewIsAppearing(sender, e);

            // This is the same command the content page sends, so the bar is set the same way on
            // both pages.
            _messenger.Send(new SetUiNavigationBarAppearanceCommand("#ffffff"));
        }

        async Task ExecuteGuideTappedCommandAsync(InfoModel guide)
        {
            // Only the title is passed, not the id, so the title string is the sole link between a
            // list item and its content section; a null guide throws here.
            await CoreMethods.PushPageModel<GuideContentViewModel>(guide.Title);
        }
    }
}
