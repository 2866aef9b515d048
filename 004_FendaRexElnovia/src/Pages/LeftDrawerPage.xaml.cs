/*
 * Acts as the app's root drawer shell: a master menu and a detail area that other code swaps
 * through the static Current reference. Most Launch methods do the same steps: close the drawer,
 * wrap a new target page in a NavigationPage with a coloured bar, and assign it to Detail, which
 * replaces the previous detail and its back stack. The login and start-up launches hand off to
 * App.Current instead and leave this page alone. ReloadCurrentPage rebuilds the menu and, for most
 * targets, the detail page, choosing both from a target name and a parameter string.
 */
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using FreshMvvm;
using FendaRex.Elnovia.Models;
using System.Threading.Tasks;
using FendaRex.Elnovia.Pages;
using Xamarin.Essentials;
using FendaRex.Elnovia.PageModels;
using FendaRex.Elnovia.Networking;
using Newtonsoft.Json;
using MenuItem = FendaRex.Elnovia.Models.MenuItem;

using Microcharts;
using Plugin.LatestVersion.Abstractions;
using Plugin.LatestVersion;

namespace FendaRex.Elnovia.Pages
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class LeftDrawerPage : MasterDetailPage
	{
        /// <summary>
        /// Points to the most recently constructed instance; it stays null until the constructor
        /// runs, and building a second drawer page moves it to the new one.
        /// </summary>
        public static LeftDrawerPage Current;
        ServicesClient servicesClient = new ServicesClient();

        public LeftDrawerPage()
        {
            InitializeComponent();

            // Set after InitializeComponent so that code reaching this page through Current finds
            // it fully loaded.
            Current = this;
            // Only iOS gets the 10-unit top padding; other platforms keep the default.
            if (Device.OS == TargetPlatform.iOS)
            {
                Padding = new Thickness(0, 10, 0, 0);
            }
            // The drawer menu is a TreeModelViewPage, and the first detail is HomePage wrapped in
            // a NavigationPage so it shows a navigation bar with the same colours the Launch
            // methods use.
            Master = new TreeModelViewPage();
            Detail = new NavigationPage(new HomePage())
            {
                BarBackgroundColor = Color.FromHex("#0a0a5f"),
                BarTextColor = Color.White
            };
        }

    
    /// <summary>
    /// Contains no await, so it runs to completion synchronously and returns an already-completed
    /// task; Detail has changed by the time the caller gets control back.
    /// </summary>
    public async Task LaunchHomePage()
		{
			// Closing the drawer first hides the master menu so the new detail is visible right
			// away.
			this.IsPresented = false;
			var pageI = new NavigationPage(new HomePage())
			{
				BarBackgroundColor = Color.FromHex("#0a0a5f"),
				BarTextColor = Color.White
			};
			// Assigning a new NavigationPage drops the old one, so Back cannot return to the
			// section that was open before.
			this.Detail = pageI;
		}

		/// <summary>
		/// Builds a RedeemWebview from the given url, a different page type from the RedeemWeb used
		/// by LaunchRewardsCatalogue.
		/// </summary>
		public async Task LaunchRedeemWeb(string url)
		{
			this.IsPresented = false;
			var pageI = new NavigationPage(new RedeemWebview(url))
			{
				BarBackgroundColor = Color.FromHex("#0a0a5f"),
				BarTextColor = Color.White
			};
			this.Detail = pageI;
		}

		public async Task LaunchReportPage()
		{
			this.IsPresented = false;
			var pageI = new NavigationPage(new ReportPage())
			{
				BarBackgroundColor = Color.FromHex("#0a0a5f"),
				BarTextColor = Color.White
			};
			this.Detail = pageI;
		}

		public async Task LaunchMyProfile()
		{
			this.IsPresented = false;
			var pageI = new NavigationPage(new NewEditProfilePage(false))
			{
				BarBackgroundColor = Color.FromHex("#0a0a5f"),
				BarTextColor = Color.White
			};
			this.Detail = pageI;
		}

		public async Task LaunchClaimCoupon()
		{
			this.IsPresented = false;
			var pageI = new NavigationPage(new ClaimPage())
			{
				BarBackgroundColor = Color.FromHex("#0a0a5f"),
				BarTextColor = Color.White
			};
            this.Detail = pageI;
		}

		public async Task LaunchCouponClaimHistory()
		{
			this.IsPresented = false;
			var pageI = new NavigationPage(new CouponClaimHistoryPage())
			{
				BarBackgroundColor = Color.FromHex("#0a0a5f"),
				BarTextColor = Color.White
			};
			this.Detail = pageI;
		}

		public async Task LaunchRedeemPoints()
		{
			this.IsPresented = false;
			var pageI = new NavigationPage(new RedeemPointsPage())
			{
				BarBackgroundColor = Color.FromHex("#0a0a5f"),
				BarTextColor = Color.White
			};
			this.Detail = pageI;
		}

		/// <summary>
		/// Passes the url to RedeemWeb rather than RedeemWebview; the shell steps are the same as
		/// the other Launch methods.
		/// </summary>
		public async Task LaunchRewardsCatalogue(string url)
		{
			this.IsPresented = false;
			var pageI = new NavigationPage(new RedeemWeb(url))
			{
				BarBackgroundColor = Color.FromHex("#0a0a5f"),
				BarTextColor = Color.White
			};
			this.Detail = pageI;
		}

		public async Task LaunchSecuritySettings()
		{
			this.IsPresented = false;
			var pageI = new NavigationPage(new SecuritySettingsPage())
			{
				BarBackgroundColor = Color.FromHex("#0a0a5f"),
				BarTextColor = Color.White
			};
			this.Detail = pageI;
		}

		/// <summary>
		/// Sets Detail before closing the drawer, the reverse of most Launch methods; the end state
		/// is the same.
		/// </summary>
		public async Task LaunchAbout()
		{
			var pageI = new NavigationPage(new AboutProgram())
			{
				BarBackgroundColor = Color.FromHex("#0a0a5f"),
				BarTextColor = Color.White
			};
			this.Detail = pageI;
			this.IsPresented = false;
		}

		/// <summary>
		/// Only calls App.Current.LoginPage; neither Detail nor IsPresented is touched here.
		/// </summary>
		public async Task LaunchLoginPage()
		{
			App.Current.LoginPage();
		}

		/// <summary>
		/// Like LaunchLoginPage, this only calls into App.Current and leaves the drawer state as it
		/// is.
		/// </summary>
		public async Task LaunchStartUpPage()
		{
			App.Current.AppLaunchPage();
		}

		public async Task LaunchBricksPage(string pagename)
		{
			this.IsPresented = false;
			var pageI = new NavigationPage(new QanQ(pagename))
			{
				BarBackgroundColor = Color.FromHex("#0a0a5f"),
				BarTextColor = Color.White
			};
			this.Detail = pageI;
		}

        /// <summary>
        /// Unlike most Launch methods it returns void, so callers cannot await it; it passes guid
        /// and title straight to ArticlePage.
        /// </summary>
        public void LaunchArticlePage(string guid, string title)
        {
            this.IsPresented = false;
            var pageI = new NavigationPage(new ArticlePage(guid, title))
            {
                BarBackgroundColor = Color.FromHex("#0a0a5f"),
                BarTextColor = Color.White
            };
            this.Detail = pageI;
        }

        /// <summary>
        /// Passes null as the second MyAwardsPage argument, the same call the "MyAwardsPage" case
        /// of ReloadCurrentPage makes.
        /// </summary>
        public void LaunchMyAwardsPage(string guid)
        {
            this.IsPresented = false;
            var pageI = new NavigationPage(new MyAwardsPage(guid, null))
            {
                BarBackgroundColor = Color.FromHex("#0a0a5f"),
                BarTextColor = Color.White
            };
            Detail = pageI;
        }

        public void LaunchPointsSummarySeparatePage(string guid)
        {
            this.IsPresented = false;
            NavigationPage pageI = new NavigationPage(new PointsSummaryPage(guid))
            {
                BarBackgroundColor = Color.FromHex("#0a0a5f"),
                BarTextColor = Color.White
            };
            Detail = pageI;
        }

        /// <summary>
        /// The parameterless overload opens a PointsStatement built with its default constructor.
        /// </summary>
        public async Task LaunchPointstatement()
        {
            this.IsPresented = false;
            var pageI = new NavigationPage(new PointsStatement())
            {
                BarBackgroundColor = Color.FromHex("#0a0a5f"),
                BarTextColor = Color.White
            };
            this.Detail = pageI;
        }

        /// <summary>
        /// Passes every filter value to PointsStatement unchanged and in the same order, so
        /// argument order must match that constructor.
        /// </summary>
        public async Task LaunchPointstatement(string dtFrom, string dtTo, string promotionID, string pointsFrom, string pointsTo, string remarks, string fetchType, int itemsPerpage)
        {
            this.IsPresented = false;
            var pageI = new NavigationPage(new PointsStatement(dtFrom, dtTo, promotionID, pointsFrom, pointsTo, remarks, fetchType, itemsPerpage))
            {
                BarBackgroundColor = Color.FromHex("#0a0a5f"),
                BarTextColor = Color.White
            };
            this.Detail = pageI;
        }

        /// <summary>
        /// FreshMvvm resolves the page bound to RegistrationPageModel and wraps it in a
        /// FreshNavigationContainer instead of a NavigationPage, so no bar colours are set here.
        /// </summary>
        public async Task LaunchRegistrationPage()
        {
            this.IsPresented = false;
            var page = new FreshNavigationContainer(FreshPageModelResolver.ResolvePageModel<RegistrationPageModel>());
            this.Detail = page;
        }

        /// <summary>
        /// Sets Detail before closing the drawer; GUID and the menu item go unchanged to
        /// ContentManagedPage.
        /// </summary>
        public async Task LaunchCMSPage(string GUID, MenuItem menu)
        {
            var pageI = new NavigationPage(new ContentManagedPage(GUID, menu))
            {
                BarBackgroundColor = Color.FromHex("#0a0a5f"),
                BarTextColor = Color.White
            };
            this.Detail = pageI;
            this.IsPresented = false;
        }

        public async Task LaunchGoalQuestPage(string GoalQuestId)
        {
            this.IsPresented = false;
            var pageI = new NavigationPage(new GoalQuest(GoalQuestId))
            {
                BarBackgroundColor = Color.FromHex("#0a0a5f"),
                BarTextColor = Color.White
            };
            this.Detail = pageI;
        }

        public async Task LaunchHubPage(string GoalQuestId, MenuItem menu)
        {
            this.IsPresented = false;
            var pageI = new NavigationPage(new HubPage(GoalQuestId, menu))
            {
                BarBackgroundColor = Color.FromHex("#0a0a5f"),
                BarTextColor = Color.White
            };
            this.Detail = pageI;
        }

		/// <summary>
		/// From here down the Launch methods give the bar a #000000 background instead of #0a0a5f.
		/// </summary>
		public async Task LaunchPowerBIReportPage(string pagename)
		{
			this.IsPresented = false;
			var pageI = new NavigationPage(new PowerBIReportPage(pagename))
			{
				BarBackgroundColor = Color.FromHex("#000000"),
				BarTextColor = Color.White
			};
			this.Detail = pageI;
		}

		public async Task LaunchPWASection(string PageName)
		{
			this.IsPresented = false;
			var pageI = new NavigationPage(new PwaSectionPage(PageName))
			{
				BarBackgroundColor = Color.FromHex("#000000"),
				BarTextColor = Color.White
			};
			this.Detail = pageI;
		}

        public async Task LaunchInvoiceClaimPage(string claimConfigID)
        {
            this.IsPresented = false;
            var pageI = new NavigationPage(new InvoiceClaimPage(claimConfigID))
            {
                BarBackgroundColor = Color.FromHex("#000000"),
                BarTextColor = Color.White
            };
            this.Detail = pageI;
        }
        public async Task LaunchClaimHistoryScreen(string claimConfigID)
        {
            this.IsPresented = false;
            var pageI = new NavigationPage(new ClaimHistoryScreen(claimConfigID))
            {
                BarBackgroundColor = Color.FromHex("#000000"),
                BarTextColor = Color.White
            };
            this.Detail = pageI;
        }
        /// <summary>
        /// Returns void and passes null as the second ClaimFormPage argument, matching the
        /// "ClaimFormPage" case in ReloadCurrentPage.
        /// </summary>
        public void LaunchClaimFormPage(string guid)
        {
            this.IsPresented = false;
            var pageI = new NavigationPage(new ClaimFormPage(guid, null))
            {
                BarBackgroundColor = Color.FromHex("#000000"),
                BarTextColor = Color.White
            };
            Detail = pageI;
        }

        /// <summary>
        /// Passes the promotion object and the IsDeeplink flag straight to PhotoContestPage.
        /// </summary>
        public async Task LaunchContestSubmissionPage(PromotionList promotion, bool IsDeeplink)
        {
            this.IsPresented = false;
            var pageI = new NavigationPage(new PhotoContestPage(promotion, IsDeeplink))
            {
                BarBackgroundColor = Color.FromHex("#000000"),
                BarTextColor = Color.White
            };
            this.Detail = pageI;
        }

        public async Task LaunchContestsPage()
        {
            this.IsPresented = false;
            var pageI = new NavigationPage(new ContestsPage())
            {
                BarBackgroundColor = Color.FromHex("#000000"),
                BarTextColor = Color.White
            };
            this.Detail = pageI;
        }

        /// <summary>
        /// Despite its name this opens a ManyViewsPage.
        /// </summary>
        public async Task LaunchEarnHistory()
        {
            this.IsPresented = false;
            var pageI = new NavigationPage(new ManyViewsPage())
            {
                BarBackgroundColor = Color.FromHex("#000000"),
                BarTextColor = Color.White
            };
            this.Detail = pageI;
        }

        public async Task LaunchDefaultBanner()
        {
            this.IsPresented = false;
            var pageI = new NavigationPage(new DefaultBanner())
            {
                BarBackgroundColor = Color.FromHex("#000000"),
                BarTextColor = Color.White
            };
            this.Detail = pageI;
        }

        /// <summary>
        /// Closes the drawer, then does nothing more when target is null or empty. Otherwise target
        /// picks the page and parameter carries its data: either a single id or "id,title" split on
        /// the first comma, for example "42,News" gives id "42" and title "News". For the comma
        /// cases a parameter with no comma makes index [1] throw IndexOutOfRangeException, and a
        /// null parameter throws NullReferenceException at Split.
        /// </summary>
        public async Task ReloadCurrentPage(string target, string parameter)
		{
			this.IsPresented = false;
			if (!string.IsNullOrEmpty(target))
			{
				NavigationPage pageI;
				string id = string.Empty;
				string title = string.Empty;

				switch (target)
				{
					// These two targets fall through to one break, leaving both Master and Detail
					// as they were.
					case "ActivateAccount":
					case "ForgotPasswordPage":
						break;
					case "Home":
						pageI = new NavigationPage(new HomePage())
						{
							BarBackgroundColor = Color.FromHex("#000000"),
							BarTextColor = Color.White
						};
						// Master is recreated along with Detail, so the drawer menu is rebuilt
						// from scratch on each reload that reaches these cases.
						this.Master = new TreeModelViewPage();
						this.Detail = pageI;
						break;
					case "HubPage":
						// Parameter must be "id,title"; only the id is passed to HubPage.
						id = parameter.Split(',')[0];
						title = parameter.Split(',')[1];
                        // The menu item handed to HubPage carries a single translation, key
                        // "culture" with value "Hub", instead of an item from the drawer.
                        var menu_hub = new MenuItem();
                        menu_hub.Translations.Add("culture", "Hub");
						pageI = new NavigationPage(new HubPage(id, menu_hub))
						{
							BarBackgroundColor = Color.FromHex("#000000"),
							BarTextColor = Color.White
						};
						this.Master = new TreeModelViewPage();
						this.Detail = pageI;
						break;
					case "ReportPage":
						pageI = new NavigationPage(new ReportPage())
						{
							BarBackgroundColor = Color.FromHex("#000000"),
							BarTextColor = Color.White
						};
						this.Master = new TreeModelViewPage();
						this.Detail = pageI;
						break;
					case "MyProfilePage":
						pageI = new NavigationPage(new NewEditProfilePage(false))
						{
							BarBackgroundColor = Color.FromHex("#000000"),
							BarTextColor = Color.White
						};
						this.Master = new TreeModelViewPage();
						this.Detail = pageI;
						break;
					case "SecuritySettingsPage":
						pageI = new NavigationPage(new SecuritySettingsPage())
						{
							BarBackgroundColor = Color.FromHex("#000000"),
							BarTextColor = Color.White
						};
						this.Master = new TreeModelViewPage();
						this.Detail = pageI;
						break;
					case "ContentManagedPage":
                        // Here the second comma field goes into menu.Url, not a title; with
                        // "abc,/news" the page gets id "abc" and a menu whose Url is "/news".
                        var menu = new MenuItem();
						id = parameter.Split(',')[0];
                        var title1 = parameter.Split(',')[1];
                        menu.Url = title1;
						pageI = new NavigationPage(new ContentManagedPage(id, menu))
						{
							BarBackgroundColor = Color.FromHex("#000000"),
							BarTextColor = Color.White
						};
						this.Master = new TreeModelViewPage();
						this.Detail = pageI;
						break;
					case "MyAwardsPage":
						// The whole parameter is the id here; no comma splitting is done, so a
						// value with commas is passed through unchanged.
						id = parameter;
						pageI = new NavigationPage(new MyAwardsPage(id, null))
						{
							BarBackgroundColor = Color.FromHex("#000000"),
							BarTextColor = Color.White
						};
						this.Master = new TreeModelViewPage();
						this.Detail = pageI;
						break;
                    case "ClaimFormPage":
                        // Same as the awards case: the whole parameter is the id, and the second
                        // constructor argument is null.
                        id = parameter;
                        pageI = new NavigationPage(new ClaimFormPage(id, null))
                        {
                            BarBackgroundColor = Color.FromHex("#000000"),
                            BarTextColor = Color.White
                        };
                        this.Master = new TreeModelViewPage();
                        this.Detail = pageI;
                        break;
                    case "ArticlePage":
						// Both parts of "id,title" go to ArticlePage, the same as a direct
						// LaunchArticlePage call.
						id = parameter.Split(',')[0];
						title = parameter.Split(',')[1];
						pageI = new NavigationPage(new ArticlePage(id, title))
						{
							BarBackgroundColor = Color.FromHex("#000000"),
							BarTextColor = Color.White
						};
						this.Master = new TreeModelViewPage();
						this.Detail = pageI;
						break;
					case "MessagePage":
						// Uses the same "id,title" layout as ArticlePage, passed to MessagePage.
						id = parameter.Split(',')[0];
						title = parameter.Split(',')[1];
						pageI = new NavigationPage(new MessagePage(id, title))
						{
							BarBackgroundColor = Color.FromHex("#000000"),
							BarTextColor = Color.White
						};
						this.Master = new TreeModelViewPage();
						this.Detail = pageI;
						break;
					case "LeaguePage":
						// The parameter is still split, so a value without a comma throws here
						// too, but only Master is rebuilt and Detail keeps showing the current
						// page.
						id = parameter.Split(',')[0];
						title = parameter.Split(',')[1];
						this.Master = new TreeModelViewPage();
						break;
					// Only the drawer menu is rebuilt; Detail is left unchanged.
					case "EditProfilePage":
						this.Master = new TreeModelViewPage();
						break;
					// An unknown target also rebuilds just the menu and keeps the current detail
					// page.
					default:
						this.Master = new TreeModelViewPage();
						break;
				}
			}
		}
	}
}
