// Stand-in for FreshMvvm's IPageModelCoreMethods / PageModelCoreMethods: pushing and popping page
// models from the page of the calling page model. A modal page is shown inside its own navigation
// container, made as the app's master-detail container makes its details (else a NavigationPage).
using System.Threading.Tasks;
using Xamarin.Forms;

namespace FreshMvvm
{
    public interface IPageModelCoreMethods
    {
        Task PushPageModel<T>(object data, bool modal = false, bool animate = true) where T : FreshBasePageModel;

        Task PopPageModel(bool modal = false, bool animate = true);
    }

    public class PageModelCoreMethods : IPageModelCoreMethods
    {
        readonly Page _currentPage;

        public PageModelCoreMethods(Page currentPage)
        {
            _currentPage = currentPage;
        }

        public Task PushPageModel<T>(object data, bool modal = false, bool animate = true) where T : FreshBasePageModel
        {
            var page = FreshPageModelResolver.ResolvePageModel<T>(data);
            return modal
                ? _currentPage.Navigation.PushModalAsync(ModalContainer(page), animate)
                : _currentPage.Navigation.PushAsync(page, animate);
        }

        public Task PopPageModel(bool modal = false, bool animate = true) =>
            modal ? _currentPage.Navigation.PopModalAsync(animate) : _currentPage.Navigation.PopAsync(animate);

        static Page ModalContainer(Page page) =>
            Application.Current?.MainPage is FreshMasterDetailNavigationContainer container
                ? container.CreateModalContainerPage(page)
                : new NavigationPage(page);
    }
}
