// Stand-in for the FreshMvvm package (the CoreMethods of a page model), written from the program's callers.
using System.Threading.Tasks;
using Xamarin.Forms;

namespace FreshMvvm
{
    /// <summary>Alerts and page-model navigation, done through the page's own Navigation.</summary>
    public class PageModelCoreMethods
    {
        readonly Page _page;

        public PageModelCoreMethods(Page page)
        {
            _page = page;
        }

        public Task DisplayAlert(string title, string message, string cancel)
        {
            return _page.DisplayAlert(title, message, cancel);
        }

        /// <summary>Builds the page for T (see FreshPageModelResolver) and pushes it.</summary>
        public Task PushPageModel<T>(object data = null, bool modal = false, bool animate = true) where T : FreshBasePageModel
        {
            Page page = FreshPageModelResolver.ResolvePageModel<T>(data);
            if (modal)
                return _page.Navigation.PushModalAsync(page, animate);
            return _page.Navigation.PushAsync(page, animate);
        }

        public Task PopPageModel(bool modal = false, bool animate = true)
        {
            if (modal)
                return _page.Navigation.PopModalAsync(animate);
            return _page.Navigation.PopAsync(animate);
        }
    }
}
