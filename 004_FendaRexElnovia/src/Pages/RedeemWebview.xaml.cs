/*
 * Opens a rewards catalogue inside a web view by fetching a single sign-on redirect from the
 * service and having the web view post it as a self-submitting HTML form. On appearing, the page
 * shows a loading overlay and hooks the web view's navigation events. If the user has a bearer
 * token, it calls SSOCatalogueRedirect, and the experience-marketplace setting decides which
 * response shape is read and which form fields are posted. The overlay is hidden when the web view
 * reports Navigated, or earlier on any path that ends in an error alert. The hardware back button
 * sends the user to the home page through the drawer instead of popping this page.
 */
using System;
using System.Net;
using Acr.UserDialogs;
using FendaRex.Elnovia.Constants;
using FendaRex.Elnovia.DataLayer;
using FendaRex.Elnovia.Models;
using Newtonsoft.Json;
using Plugin.Multilingual;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace FendaRex.Elnovia.Pages
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class RedeemWebview : ContentPage
    {
        public string program_id { get; set; }
        public string account_number { get; set; }
        public string account_id { get; set; }
        public string customer_code { get; set; }
        public string first_name { get; set; }
        public string last_name { get; set; }
        public string country { get; set; }
        public string address1 { get; set; }
        public string address2 { get; set; }
        public string address3 { get; set; }
        public string city { get; set; }
        public string zip { get; set; }

        /// <summary>
        /// Set by the constructor; OnAppearing only tests it against null, and the address the form
        /// posts to comes from the service response instead.
        /// </summary>
        string LoadUrl = string.Empty;
        string LoadSessionId = string.Empty;

        public RedeemWebview(string redeemUrl)
        {
            InitializeComponent();
            LoadUrl = redeemUrl;
            // Binding to the page itself exposes its public properties to bindings declared in the
            // XAML.
            BindingContext = this;
        }

        protected async override void OnAppearing()
        {
            base.OnAppearing();
            // This overlay stays up until RedeemWeb_Navigated or one of the failure branches below
            // calls HideLoading, so every exit path must reach one of them.
            UserDialogs.Instance.ShowLoading("Loading Catalogue..");
            // The handlers are attached before Source is assigned, so the first load of the
            // generated form page is already observed.
            redeemWeb.Navigated += RedeemWeb_Navigated; ;
            redeemWeb.Navigating += RedeemWeb_Navigating;

            try
            {
                if (LoadUrl != null)
                {
                    ServiceResponse serviceResponse = null;

                    // With no bearer token no request is made, and control falls to the else
                    // branch that hides the loader and shows the generic alert.
                    if (!string.IsNullOrEmpty(Data.userBearerToken))
                    {

                        if (AppConstants.Settings.isExperienceMarketPlace)
                        {
                            Title = "Experience Market";
                            // Both branches call the same endpoint; the boolean argument tells the
                            // service which catalogue to return, and the branch decides how its
                            // body is parsed.
                            serviceResponse = await App.servicesClient.SSOCatalogueRedirect(
                                Data.userBearerToken, AppConstants.Settings.isExperienceMarketPlace);

                            // A non-OK response in this branch hides the loader and shows the
                            // generic error alert, since no navigation follows to fire Navigated.
                            if (serviceResponse.StatusCode.Equals(System.Net.HttpStatusCode.OK))
                            {
                                // The experience response is nested JSON: the outer object carries
                                // url and postData, and postData is itself a JSON string that is
                                // parsed a second time into the form fields.
                                var redirectdata = JsonConvert.DeserializeObject<ExperienceRedirect>(serviceResponse.Content);
                                // Constructing a Uri throws if url is null or malformed, which
                                // lands in the catch block below and shows the exception message.
                                var addr = new Uri(redirectdata.url);

                                var Formdata = JsonConvert.DeserializeObject<ExperienceCatalogueSSO>(redirectdata.postData);
                                if (LoadUrl != null)
                                {
                                    // Builds a page whose body onload submits form1 as a POST to
                                    // the redirect url, so the web view performs a real browser
                                    // form post carrying the sign-on fields. Each value sits
                                    // inside a single-quoted attribute and is HTML-encoded first;
                                    // for example a surname O'Brien becomes O&#39;Brien, so its
                                    // quote cannot end the value attribute early. The media_label
                                    // and product_type fields are fixed literals that do not come
                                    // from the response.
                                    var htmlcontent = "<html><body onload=\"myFunction()\">" +
                                                                      " <form id=\"form1\"  runat=\"server\" method=\"post\" " +
                                                                      "action='" + WebUtility.HtmlEncode(redirectdata.url) + "'>" +
                                                                        "  <div> " +
                                                                        "<input type=\"hidden\" id=\"program_id\" name=\"program_id\"" +
                                                                        "value='" + WebUtility.HtmlEncode(Formdata.program_id) + "' />" +
                                                                        "<input type=\"hidden\" id=\"account_number\" name=\"account_number\"" +
                                                                        "value='" + WebUtility.HtmlEncode(Formdata.account_number) + "' />" +
                                                                        "<input type=\"hidden\" id=\"account_id\" name=\"account_id\"" +
                                                                        "value='" + WebUtility.HtmlEncode(Formdata.account_id) + "' />" +
                                                                        "<input type=\"hidden\" id=\"customer_code\" name=\"customer_code\"" +
                                                                        "value='" + WebUtility.HtmlEncode(Formdata.customer_code) + "' />" +
                                                                        "<input type=\"hidden\" id=\"first_name\" name=\"first_name\"" +
                                                                        "value='" + WebUtility.HtmlEncode(Formdata.first_name) + "' />" +
                                                                        "<input type=\"hidden\" id=\"last_name\" name=\"last_name\"" +
                                                                        "value='" + WebUtility.HtmlEncode(Formdata.last_name) + "' />" +
                                                                        "<input type=\"hidden\" id=\"country\" name=\"country\"" +
                                                                        "value='" + WebUtility.HtmlEncode(Formdata.country) + "' />" +
                                                                        "<input type=\"hidden\" id=\"address1\" name=\"address1\"" +
                                                                        "value='" + WebUtility.HtmlEncode(Formdata.address1) + "' />" +
                                                                        "<input type=\"hidden\" id=\"address2\" name=\"address2\"" +
                                                                        "value='" + WebUtility.HtmlEncode(Formdata.address2) + "' />" +
                                                                        "<input type=\"hidden\" id=\"address3\" name=\"address3\"" +
                                                                        "value='" + WebUtility.HtmlEncode(Formdata.address3) + "' />" +
                                                                        "<input type=\"hidden\" id=\"city\" name=\"city\"" +
                                                                        "value='" + WebUtility.HtmlEncode(Formdata.city) + "' />" +
                                                                        "<input type=\"hidden\" id=\"zip\" name=\"zip\"" +
                                                                        "value='" + WebUtility.HtmlEncode(Formdata.zip) + "' />" +
                                                                        "<input type='hidden' name='media_label' value='track points'/>" +
                                                                        "<input type='hidden' name='product_type' value='a'/>" +
                                                                        " </div >  </form > " +
                                                                        " <script> function myFunction() { document.getElementById(\"form1\").submit(); }</script > " +
                                                                         "</body ></html > ";
                                    // HtmlWebViewSource renders the string directly, with no base
                                    // URL, so the form action must be an absolute address.
                                    WebViewSource webViewSource = new Xamarin.Forms.HtmlWebViewSource
                                    {
                                        Html = htmlcontent
                                    };

                                    // Assigning Source starts the load; the onload script then
                                    // submits the form, which causes a further navigation to the
                                    // catalogue site.
                                    redeemWeb.Source = webViewSource;
                                }
                            }
                            else
                            {
                                UserDialogs.Instance.HideLoading();
                                // DisplayAlert is marshalled onto the UI thread and not awaited by
                                // OnAppearing, so the method returns before the user dismisses the
                                // alert.
                                Device.BeginInvokeOnMainThread(async () =>
                                {
                                    await DisplayAlert(AppStrings.General.ErrorTitle, AppStrings.General.CatchAllAlertText, AppStrings.General.CatchAllAlertButtonText);
                                });
                            }
                        }
                        else
                        {
                            serviceResponse = await App.servicesClient.SSOCatalogueRedirect(
                                Data.userBearerToken, AppConstants.Settings.isExperienceMarketPlace);

                            if (serviceResponse.StatusCode.Equals(System.Net.HttpStatusCode.OK))
                            {
                                // The merchandise response is a single flat object holding
                                // RedirectURL and SessionID, with no second JSON layer.
                                var redirectdata = JsonConvert.DeserializeObject<RewardsSSO>(serviceResponse.Content);

                                Title = "Merchandise Market";
                                // Only the session id is posted, under the field name token, to
                                // the address given in RedirectURL.
                                var htmlcontent = "<html><body onload=\"myFunction()\">" +
                                                    " <form id=\"form1\"  runat=\"server\" method=\"post\" " +
                                                    "action='" + WebUtility.HtmlEncode(redirectdata.RedirectURL) + "'>" +
                                                      "  <div> " +
                                                      "<input type=\"hidden\" id=\"token\" name=\"token\"" +
                                                      "value='" + WebUtility.HtmlEncode(redirectdata.SessionID) + "' />" +
                                                       " </div > </form > " +
                                                    " <script> function myFunction() { document.getElementById(\"form1\").submit(); }</script > " +
                                                     "</body ></html > ";
                                WebViewSource webViewSource = new Xamarin.Forms.HtmlWebViewSource
                                {
                                    Html = htmlcontent
                                };

                                // As in the experience branch, the loader is hidden by
                                // RedeemWeb_Navigated once the web view reports the page load.
                                redeemWeb.Source = webViewSource;

                            }
                            else
                            {
                                // No navigation follows a failed request here, so the loader must
                                // be hidden explicitly before the alert.
                                UserDialogs.Instance.HideLoading();
                                Device.BeginInvokeOnMainThread(async () =>
                                {
                                    await DisplayAlert(AppStrings.General.ErrorTitle, AppStrings.General.CatchAllAlertText, AppStrings.General.CatchAllAlertButtonText);
                                });
                            }
                        }                    
                    }
                    else
                    {
                        // This alert is the same generic one used for failed requests, so a
                        // missing token and a service error look alike to the user.
                        UserDialogs.Instance.HideLoading();
                        Device.BeginInvokeOnMainThread(async () =>
                        {
                            await DisplayAlert(AppStrings.General.ErrorTitle, AppStrings.General.CatchAllAlertText, AppStrings.General.CatchAllAlertButtonText);
                        });
                    }
                }
            }
            catch(Exception ex)
            {
                // Catches network errors, a null response, JSON parse failures and bad redirect
                // addresses from any branch; unlike the other failures it shows the raw exception
                // message instead of the generic text.
                UserDialogs.Instance.HideLoading();
                await DisplayAlert("URL:", "Redirect url:" + ex.Message, "Ok");
            }
        }

        /// <summary>
        /// Fires for every navigation the web view starts, including the automatic form submit.
        /// </summary>
        private void RedeemWeb_Navigating(object sender, WebNavigatingEventArgs e)
        {
            ShowNetworkOpIndicator(true);
        }

        private void RedeemWeb_Navigated(object sender, WebNavigatedEventArgs e)
        {
            // HideLoading here is what dismisses the overlay raised in OnAppearing on the success
            // paths.
            ShowNetworkOpIndicator(false);
            UserDialogs.Instance.HideLoading();
        }

        protected override bool OnBackButtonPressed()
        {
            // Returning true marks the back press as handled, so Xamarin.Forms does not pop this
            // page; the drawer switches to the home page instead.
            LeftDrawerPage.Current.LaunchHomePage();
            return true;
        }

        void ShowNetworkOpIndicator(bool show)
        {
        }
    }
}
