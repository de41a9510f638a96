using PrileBex.Core;
using PrileBex.Core.Commands;
using PrileBex.Ui.ViewModels;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace PrileBex.Ui.Pages
{
    [XamlFilePath("Pages/MainPage.xaml")]
    public partial class MainPage : BasePage
    {
        #region Fields

        private MainViewModel _pageModel;

        #endregion

        #region Constructors

        public MainPage(IMessenger messenger)
        {
            InitializeComponent();

            messenger.Subscribe<ScrollToForecastNowCommand>(this, (s, c) =>
            {
            });

            messenger.Subscribe<ScrollToTidesNowCommand>(this, (s, c) =>
            {
            });
        }

        #endregion

        #region Overriden Methods

        protected override void OnAppearing()
        {
            base.OnAppearing();
            // Cached on each appearance so scroll handlers avoid a cast per event. It stays null
            // until the page first appears, or if the context is not a MainViewModel.
            _pageModel = (BindingContext as MainViewModel);
        }

        #endregion

        #region Methods

        private void ForecastScroll_OnScrolled(object sender, ScrolledEventArgs e)
        {
            var scrollPos = e.ScrollX;

            // Passes the horizontal offset. Events raised before the first appearance are dropped
            // by the null check.
            _pageModel?.ForecastsScrollingCommand.Execute(scrollPos);
        }

        private void TidesScroll_OnScrolled(object sender, ScrolledEventArgs e)
        {
            var scrollPos = e.ScrollX;

            _pageModel?.TidesScrollingCommand.Execute(scrollPos);
        }

        private void SwipeView_SwipeStarted(object sender, SwipeStartedEventArgs e)
        {
            // On iOS the outer scroll view is disabled for the length of a swipe so it does not
            // take over the gesture. SwipeEnded turns it back on.
            if (Device.RuntimePlatform == Device.iOS)
                MainScrollView.IsEnabled = false;
        }

        private void SwipeView_SwipeEnded(object sender, SwipeEndedEventArgs e)
        {
            if (Device.RuntimePlatform == Device.iOS)
                MainScrollView.IsEnabled = true;
        }

        #endregion
    }
}
