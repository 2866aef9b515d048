/*
 * Sets up the application at launch: it sets the resource culture, creates the shared service and
 * settings objects, and copies stored user, instance and filter data into Data. It then reads the
 * persisted login flags from Application.Properties to choose the first MainPage. The page methods
 * each replace MainPage outright, and push notification setup runs last.
 */
using FendaRex.Elnovia.DataLayer;
using FendaRex.Elnovia.Models;
using FendaRex.Elnovia.Networking;
using FendaRex.Elnovia.PageModels;
using FendaRex.Elnovia.Pages;
using Com.OneSignal;
using FreshMvvm;
using Newtonsoft.Json;
using Xamarin.Forms;
using Xamarin.Forms.Internals;

namespace FendaRex.Elnovia
{
    public partial class App : Application
    {
        public static IServicesClient servicesClient;
        public static ISettingsManager settingsManager;
        public static App Current;

        public static string isLoggedIn;

        public App()
        {
            InitializeComponent();
            // Set before any page is resolved, so every page's resource strings come out in the
            // device language.
            AppResources.Culture = Plugin.Multilingual.CrossMultilingual.Current.DeviceCultureInfo;
            // Must precede the Properties reads below, which go through Current.
            Current = this;
            servicesClient = new ServicesClient();
            settingsManager = new SettingsManager();
            // Restores the saved user, instance and filter state into Data before any page model
            // can read it.
            Data.SetUserInfo(settingsManager.RetrieveUserInfo());
            Data.SetInstanceInfo(settingsManager.RetrieveInstanceInfo());
            Data.SetClaimFormFilters(settingsManager.RetrieveClaimFormFilters());
            Data.SetMyAwardsFilters(settingsManager.RetrieveMyAwardsFilters());

            try
            {
                // The indexer throws when the key has never been stored, so a first launch falls
                // through to the catch below. A resumed session keeps the user the login saved.
                isLoggedIn = Current.Properties["IsLoggedIn"].ToString();
                Data.Username = Current.Properties["Username"].ToString();
            }
            catch
            {
                // Only a first launch lands here with null. If IsLoggedIn was read but Username
                // was missing, the stored value stays.
                if(isLoggedIn == null)
                {
                    isLoggedIn = "True";
                    Current.Properties["IsLoggedIn"] = "True";
                }
            }
            // With LoginType stored, "True" opens the startup page and any other value opens the
            // drawer. Without LoginType, the startup page always opens.
            if (Current.Properties.ContainsKey("LoginType"))
            {
                if(isLoggedIn == "True")
                    AppLaunchPage();
                else
                    HomePage();
            }
            else
            {
                AppLaunchPage();
            }

            OneSignal.Current.StartInit("YOUR_ONESIGNAL_APP_ID").EndInit(); 
        }

        public void AppLaunchPage()
        {
            var rootPage = FreshPageModelResolver.ResolvePageModel<StartUpPageModel>();
            // The navigation container lets the resolved page model push further pages.
            MainPage = new FreshNavigationContainer(rootPage);
        }

        private void LoadTags()
        {
            // Reads Models.Global.userdata, so it needs that user data loaded first, including a
            // primary organisation.
            OneSignal.Current.SendTag("Organisation", Models.Global.userdata.primaryOrganisation.name);
            OneSignal.Current.SendTag("Job-Role", Models.Global.userdata.primaryJobRoleDescription);
            OneSignal.Current.SendTag("Language", Models.Global.userdata.culture);
        }

        public void LoginPage()
        {
            var page = FreshPageModelResolver.ResolvePageModel<LoginPageModel>();
            var rootPage = new FreshNavigationContainer(page);
            MainPage = rootPage;
        }

        public void HomePage()
        {
            // The drawer page becomes the root directly, with no navigation container around it.
            MainPage = new LeftDrawerPage();
        }

        protected override void OnStart()
        {
            // Handle when your app starts
        }

        protected override void OnSleep()
        {
            // Handle when your app sleeps
        }

        protected override void OnResume()
        {
            // Handle when your app resumes
        }
    }
}
