// Stand-in for the page rendering of Xamarin.Forms.Platform.Android, without a screen: it sends
// Appearing and Disappearing as the phone shows and hides pages. Shown are the top modal page, or
// else the main page, and within them a master-detail page's master and detail and a navigation
// or tabbed page's current page.
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;

namespace Xamarin.Forms.Platform.Android
{
    static class HeadlessScreen
    {
        static Xamarin.Forms.Application _application;
        static List<Page> _shown = new List<Page>();

        public static void Show(Xamarin.Forms.Application application)
        {
            if (_application != null)
            {
                _application.PropertyChanged -= OnPropertyChanged;
                _application.ModalPushed -= OnModalChanged;
                _application.ModalPopped -= OnModalChanged;
            }
            _application = application;
            application.PropertyChanged += OnPropertyChanged;
            application.ModalPushed += OnModalChanged;
            application.ModalPopped += OnModalChanged;
            Refresh();
        }

        static void OnModalChanged(object sender, System.EventArgs e) => Refresh();

        static void OnPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            switch (e.PropertyName)
            {
                case "MainPage":
                case "CurrentPage":
                case "Detail":
                case "Master":
                case "Flyout":
                    Refresh();
                    break;
            }
        }

        static void Refresh()
        {
            var shown = new List<Page>();
            var root = _application.MainPage;
            var modals = root?.Navigation.ModalStack;
            Add(modals != null && modals.Count > 0 ? modals[modals.Count - 1] : root, shown);

            var hidden = _shown.Except(shown).ToList();
            var added = shown.Except(_shown).ToList();
            _shown = shown;
            foreach (var page in hidden.AsEnumerable().Reverse())
            {
                page.PropertyChanged -= OnPropertyChanged;
                page.SendDisappearing();
            }
            foreach (var page in added)
            {
                page.PropertyChanged += OnPropertyChanged;
                page.SendAppearing();
            }
        }

        static void Add(Page page, List<Page> shown)
        {
            if (page == null)
            {
                return;
            }
            shown.Add(page);
            switch (page)
            {
                case MasterDetailPage masterDetailPage:
                    Add(masterDetailPage.Master, shown);
                    Add(masterDetailPage.Detail, shown);
                    break;
                case IPageContainer<Page> container:
                    Add(container.CurrentPage, shown);
                    break;
            }
        }
    }
}
