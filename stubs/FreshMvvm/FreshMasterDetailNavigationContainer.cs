// Stand-in for FreshMvvm's FreshMasterDetailNavigationContainer: a MasterDetailPage whose details
// are the added page models' pages, each in its own navigation container (a NavigationPage unless
// a subclass makes another), kept by title; the first added is shown first. The master page is the
// subclass's to set.
using System.Collections.Generic;
using Xamarin.Forms;

namespace FreshMvvm
{
    public class FreshMasterDetailNavigationContainer : MasterDetailPage
    {
        readonly Dictionary<string, Page> _pages = new Dictionary<string, Page>();

        public Dictionary<string, Page> Pages => _pages;

        public virtual void AddPage<T>(string title, object data = null) where T : FreshBasePageModel
        {
            var page = FreshPageModelResolver.ResolvePageModel<T>(data);
            var container = CreateContainerPage(page);
            _pages.Add(title, container);
            if (_pages.Count == 1)
                Detail = container;
        }

        protected virtual Page CreateContainerPage(Page page) => new NavigationPage(page);

        internal Page CreateModalContainerPage(Page page) => CreateContainerPage(page);
    }
}
