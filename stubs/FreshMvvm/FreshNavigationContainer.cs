// Stand-in for the FreshMvvm package (FreshNavigationContainer), written from the program's callers.
using Xamarin.Forms;

namespace FreshMvvm
{
    /// <summary>The navigation page the page models push onto.</summary>
    public class FreshNavigationContainer : NavigationPage
    {
        public FreshNavigationContainer(Page page) : base(page)
        {
        }
    }
}
