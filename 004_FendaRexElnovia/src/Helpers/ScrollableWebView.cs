/*
 * A WebView subclass with no added members, giving a distinct type to target.
 */
using Xamarin.Forms;

namespace FendaRex.Elnovia.Helpers
{
    public class ScrollableWebView : WebView
    {
        public ScrollableWebView()
        {
        }
    }
}
