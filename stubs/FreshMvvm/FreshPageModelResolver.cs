// Stand-in for the FreshMvvm package (FreshPageModelResolver), written from the program's callers.
using System;
using System.Reflection;
using Xamarin.Forms;

namespace FreshMvvm
{
    /// <summary>Makes the page for a page model by naming convention: X.PageModels.FooPageModel → X.Pages.FooPage.</summary>
    public static class FreshPageModelResolver
    {
        public static Page ResolvePageModel<T>(object data = null) where T : FreshBasePageModel
        {
            Type modelType = typeof(T);
            string pageName = modelType.FullName.Replace("PageModel", "Page");
            Type pageType = modelType.GetTypeInfo().Assembly.GetType(pageName);
            if (pageType == null)
                throw new InvalidOperationException(pageName + " not found for " + modelType.FullName);

            var model = (FreshBasePageModel)FreshIOC.Container.Resolve(modelType);
            var page = (Page)Activator.CreateInstance(pageType);
            page.BindingContext = model;
            model.WirePage(page);
            model.Init(data);
            return page;
        }
    }
}
