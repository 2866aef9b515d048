using FreshMvvm;

namespace FendaRex.Elnovia.Pages
{
    /// <summary>
    /// Page model of HubPage (HubPage.ManagerView.xaml.cs resolves it through FreshIOC and calls it from
    /// OnAppearing).
    /// </summary>
    public class HubPageModel : FreshBasePageModel
    {
        /// <summary>
        /// The hub's data is loaded by the page itself (HubPage.TryFetchData, started from its
        /// constructor), so nothing is left to load when the page appears.
        /// </summary>
        public void InitializeOnAppearing()
        {
        }
    }
}
