// Stand-in for FreshMvvm's FreshPageModelResolver: finds the page of a page model by name
// (…ViewModels.XViewModel or …PageModel -> …Pages.XPage, same assembly), builds the page and the
// page model through FreshIOC, binds them and calls Init with the data.
using System;
using Xamarin.Forms;

namespace FreshMvvm
{
    public static class FreshPageModelResolver
    {
        public static Page ResolvePageModel<T>() where T : FreshBasePageModel => ResolvePageModel<T>(null);

        public static Page ResolvePageModel<T>(object initData) where T : FreshBasePageModel =>
            ResolvePageModel(typeof(T), initData);

        public static Page ResolvePageModel(Type pageModelType, object initData)
        {
            var pageModel = (FreshBasePageModel)FreshIOC.Container.Resolve(pageModelType);
            var pageTypeName = pageModelType.AssemblyQualifiedName.Replace("PageModel", "Page").Replace("ViewModel", "Page");
            var pageType = Type.GetType(pageTypeName)
                ?? throw new InvalidOperationException($"No page {pageTypeName} for {pageModelType.FullName}.");
            var page = (Page)FreshIOC.Container.Resolve(pageType);

            page.BindingContext = pageModel;
            pageModel.CurrentPage = page;
            pageModel.CoreMethods = new PageModelCoreMethods(page);
            pageModel.WireEvents(page);
            pageModel.Init(initData);
            return page;
        }
    }
}
