// Stand-in for the Rg.Plugins.Popup package (Contracts.IPopupNavigation, Services.PopupNavigation), written from the program's callers.
using System.Threading.Tasks;
using Rg.Plugins.Popup.Contracts;
using Rg.Plugins.Popup.Pages;
using Xamarin.Forms;

namespace Rg.Plugins.Popup.Contracts
{
    public interface IPopupNavigation
    {
        Task PushAsync(PopupPage page, bool animate = true);
        Task PopAsync(bool animate = true);
        Task PopAllAsync(bool animate = true);
    }
}

namespace Rg.Plugins.Popup.Services
{
    public static class PopupNavigation
    {
        public static IPopupNavigation Instance { get; } = new PopupModalNavigation();

        public static Task PushAsync(PopupPage page, bool animate = true)
        {
            return Instance.PushAsync(page, animate);
        }

        public static Task PopAsync(bool animate = true)
        {
            return Instance.PopAsync(animate);
        }
    }

    /// <summary>Popups live on the modal stack of the application's main page.</summary>
    class PopupModalNavigation : IPopupNavigation
    {
        static INavigation Navigation => Application.Current.MainPage.Navigation;

        // How many popups sit on top of the modal stack, above any non-popup modal page.
        static int PopupsOnTop()
        {
            var modal = Navigation.ModalStack;
            int count = 0;
            while (count < modal.Count && modal[modal.Count - 1 - count] is PopupPage)
                count++;
            return count;
        }

        public Task PushAsync(PopupPage page, bool animate = true)
        {
            return Navigation.PushModalAsync(page, animate);
        }

        /// <summary>Closes the popup on top, if the top modal page is one.</summary>
        public async Task PopAsync(bool animate = true)
        {
            if (PopupsOnTop() > 0)
                await Navigation.PopModalAsync(animate);
        }

        /// <summary>Closes the popups on top of the modal stack.</summary>
        public async Task PopAllAsync(bool animate = true)
        {
            for (int n = PopupsOnTop(); n > 0; n--)
                await Navigation.PopModalAsync(animate);
        }
    }
}
