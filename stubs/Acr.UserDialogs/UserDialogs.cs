// Stand-in for the Acr.UserDialogs package (UserDialogs.Instance), written from the program's callers.
// Alerts and action sheets go through the Xamarin.Forms page on top; toasts and the loading
// indicator are one line each on the console, which is this phone's screen.
using System;
using System.Linq;
using Xamarin.Forms;

namespace Acr.UserDialogs
{
    public class UserDialogs
    {
        public static UserDialogs Instance { get; } = new UserDialogs();

        public void ShowLoading(string title = null, MaskType? maskType = null)
        {
            Console.WriteLine("[loading] " + title);
        }

        public void HideLoading()
        {
            Console.WriteLine("[loading] done");
        }

        public void Alert(string message, string title = null, string okText = null)
        {
            Alert(new AlertConfig { Message = message, Title = title, OkText = okText });
        }

        /// <summary>Shows the alert; OnAction runs once it is dismissed.</summary>
        public async void Alert(AlertConfig config)
        {
            await TopPage().DisplayAlert(config.Title, config.Message, config.OkText ?? "OK");
            config.OnAction?.Invoke();
        }

        /// <summary>Shows the options; the chosen option's Action runs.</summary>
        public async void ActionSheet(ActionSheetConfig config)
        {
            string chosen = await TopPage().DisplayActionSheet(null, null, null,
                config.Options.Select(o => o.Text).ToArray());
            config.Options.FirstOrDefault(o => o.Text == chosen)?.Action?.Invoke();
        }

        public void Toast(string message, TimeSpan? dismissTimer = null)
        {
            Toast(new ToastConfig(message) { Duration = dismissTimer ?? ToastConfig.DefaultDuration });
        }

        public void Toast(ToastConfig config)
        {
            Console.WriteLine("[toast] " + config.Message);
        }

        // The page on top: the last modal page if any, else the main page, and inside a
        // NavigationPage the page it shows.
        static Page TopPage()
        {
            Page page = Application.Current.MainPage;
            var modal = page.Navigation.ModalStack;
            if (modal.Count > 0)
                page = modal[modal.Count - 1];
            return page is NavigationPage nav ? nav.CurrentPage : page;
        }
    }
}
