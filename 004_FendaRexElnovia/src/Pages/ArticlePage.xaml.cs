/*
 * Shows a list of menu articles fetched for a given guid, each with a teaser image downloaded
 * before the list is bound. The constructor starts LoadAsync, which shows a busy indicator,
 * deserializes the service response, gives each article an image source and then sets the list's
 * items. Tapping a row opens a MessagePage for that article, a toolbar item reveals the language
 * dialog, and the back button goes to the home page.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Threading.Tasks;
using FendaRex.Elnovia.Constants;
using FendaRex.Elnovia.DataLayer;
using FendaRex.Elnovia.Models;
using Newtonsoft.Json;
using Xamarin.Forms;
using Xamarin.Forms.PlatformConfiguration.WindowsSpecific;
using Xamarin.Forms.Xaml;
using Application = Xamarin.Forms.Application;

namespace FendaRex.Elnovia.Pages
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ArticlePage : ContentPage
    {
        private List<MenuArticles> menuArticles = new List<MenuArticles>();
        public ArticlePage(string guid, string title)
        {
            InitializeComponent();
            this.Title = title;
            // The dialog gets guid and title as one comma-joined string, e.g. guid "abc" and title
            // "News" give "abc,News".
            langDialog.Parameter = guid + "," + title;
            LoadAsync(guid);
        }

        public async Task LoadAsync(string guid)
        {
            // The indicator and its layout are hidden again at the end of the method, after the
            // list is bound.
            indicator.IsVisible = true;
            indicatorLayout.IsVisible = true;
            indicator.IsRunning = true;

            var result = await App.servicesClient.GetMenuArticlePageAsync(guid);
            try
            {
                menuArticles = JsonConvert.DeserializeObject<List<MenuArticles>>(result.Content);
                if (menuArticles != null && menuArticles.Count > 0)
                {
                    foreach (var item in menuArticles)
                    {
                        var httpClient = new HttpClient();

                        httpClient.MaxResponseContentBufferSize = 256000;

                        httpClient.DefaultRequestHeaders.Authorization =
                            new AuthenticationHeaderValue(AppConstants.ApiConstants.AuthenticationSchemeBearer, Data.userBearerToken);
                        // The URL is the services root, then the image service template, then the
                        // article's teaserImage value appended as is.
                        var teaserImageUri = new Uri(Networking.ServicesClient.servicesRoot + string.Format(AppConstants.Urls.MenuArticleImageServiceTemplate) + item.teaserImage);
                        var teaserImageBytes = await httpClient.GetByteArrayAsync(teaserImageUri);

                        // The factory wraps the downloaded bytes in a new MemoryStream on each
                        // call, so the image can be read more than once.
                        item.source = ImageSource.FromStream(() => new MemoryStream(teaserImageBytes));
                    }
                }
                else
                {
                    // On a null or empty result the no-data alert is shown on the main thread, and
                    // the list is still bound below.
                    Device.BeginInvokeOnMainThread(async () =>
                    {
                        await DisplayAlert(AppStrings.General.NoDataAlertTitle, AppStrings.General.NoDataAlertText, AppStrings.General.NoDataAlertButtonText);
                    });
                }
            }
            catch (Exception exception)
            {
            }

            ArticleListView.ItemsSource = menuArticles;

            indicator.IsVisible = false;
            indicatorLayout.IsVisible = false;
            indicator.IsRunning = false;
        }

        /// <summary>
        /// Clearing the selection at once leaves no row highlighted, so the same row can be chosen
        /// again.
        /// </summary>
        void ArticleListView_ItemSelected(System.Object sender, Xamarin.Forms.SelectedItemChangedEventArgs e)
        {
            ((Xamarin.Forms.ListView)sender).SelectedItem = null;
        }

        void ArticleListView_ItemTapped(System.Object sender, System.EventArgs e)
        {
            // Only a tapped view whose binding context is a MenuArticles row leads anywhere; any
            // other context is ignored.
            var temp = ((View)sender).BindingContext as MenuArticles;
            if (temp != null)
            {
                var title = temp.messagePageId;
                var guid = temp.id;
                // MessagePage gets messagePageId as its first argument and the article id as its
                // second.
                Navigation.PushAsync(new MessagePage(title, guid));
            }
        }

        void ToolbarItem_Activated(System.Object sender, System.EventArgs e)
        {
            var item = (ToolbarItem)sender;
            if (item.CommandParameter != null)
            {
                // Only the parameter "LanguageTranslationToolbar" has an effect.
                if (item.CommandParameter.Equals("LanguageTranslationToolbar"))
                {
                    langDialog.IsVisible = true;
                }
            }
        }

        protected override bool OnBackButtonPressed()
        {
            // Returning true stops the default back navigation, so the home page call takes its
            // place.
            App.Current.HomePage();
            return true;
        }
    }
}
