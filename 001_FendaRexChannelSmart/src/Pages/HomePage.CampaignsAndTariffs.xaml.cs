/*
 * Drives the home page's campaign banner, docking menu, energy pricing and tariff review cards,
 * and a ranking row template built in code. The CampaignBannerViewModel set as BindingContext in
 * the constructor is the shared hub. populateCarouselSource hangs a handler on its populateView
 * callback, and that handler reads displayingCampaign and currentCampaignType to fill and show the
 * banner. The handler also records currentBannerType, which the CTA and menu buttons read later.
 * Button handlers mostly toggle IsVisible on named XAML views and start TranslateTo animations
 * without awaiting them. Navigation goes through FreshMvvm page-model resolution and popups
 * through Rg popup navigation.
 */
using System;
using System.Linq;
using System.Collections.Generic;

using Xamarin.Forms;
using Xamarin.Forms.Xaml;

using FreshMvvm;
using CarouselView.FormsPlugin.Abstractions;
using ImageCircle.Forms.Plugin.Abstractions;

using Acr.UserDialogs;

using MediaPlugin = Plugin.Media.CrossMedia;

using FendaRex.Elnovia.Helpers;
using FendaRex.Elnovia.PageModels;
using Xamarin.Essentials;
using FendaRex.Elnovia.ViewModels;
using System.Threading.Tasks;
using Newtonsoft.Json;
using Rg.Plugins.Popup.Services;

using System.ComponentModel;

using Microcharts;
using SkiaSharp;
using System.Collections;

using Entry = Microcharts.ChartEntry;
using FendaRex.Elnovia.Entities;
using FendaRex.Elnovia.Common;
using System.Runtime.CompilerServices;

namespace FendaRex.Elnovia.Pages
{
    public partial class HomePage : ContentPage, INotifyPropertyChanged
    {
        /// <summary>
        /// Grouped campaigns keyed by string; confgiureView hides the whole campaign stack while
        /// this is still null.
        /// </summary>
        private IEnumerable<IGrouping<string, Campaign>> allCampaigns { get; set; } = null;
        private IEnumerable<Campaign> allArcheiveCampaigns { get; set; } = null;

        private bool isAgentDesignDay { get; set; } = false;
        /// <summary>
        /// Read from Preferences once, when the page instance is built, with false when the key is
        /// absent; later preference changes are not seen by this instance.
        /// </summary>
        private bool highCheckToday { get; } = Preferences.Get(GeneralNames.IsOverHighCICheked, false);

        public List<EnergyPriceUserViewModel> energyUsersListSource { get; set; } = null;

        public EnergyPriceUserViewModel energyPriceUserWithPriceDifference { get; set; } = null;

        /// <summary>
        /// Passed to EnergySingleMarketQuoteView when the fixed bundle "see details" button is
        /// pressed.
        /// </summary>
        public EnergyPriceUserViewModel eligibleFixedBundleForYou { get; set; } = null;

        public EnergyPricingSearchListModel mostRecentBundleForYou { get; set; } = null;

        /// <summary>
        /// Set only when the populateView handler shows a matching active campaign; until then it
        /// holds the enum's default value, which showCampaignforCurrentBannerType switches on.
        /// </summary>
        private CampaignTypes currentBannerType { get; set; }

        /// <summary>
        /// These localized texts are resolved once at construction, so a language change later does
        /// not refresh them on an existing page.
        /// </summary>
        public string HighCIReport { get; set; } = UserDialogs.Instance.GetLocalizedMessages("HighCIReport");
        public string CIEligibleFixedBundleEligibleNotificationText { get; set; } = AppUtilities.CIEligibleFixedBundleEligibleNotificationText;
        public string CITariffReviewNotificationText { get; set; } = AppUtilities.CITariffReviewNotificationText;
        public string TariffReviewDetailsPageTitle { get; set; } = UserDialogs.Instance.GetLocalizedMessages("TariffHeaderTitle");

        private string _campaignBannerName { get; set; } = string.Empty;
        /// <summary>
        /// Raises the page's own PropertyChanged so views bound to the page pick up the banner
        /// label set in the populateView handler.
        /// </summary>
        public string CampaignBannerName{
            get {return _campaignBannerName;} 
            set
            { 
                _campaignBannerName = value;

                OnPropertyChanged();
            }
        }
        /// <summary>
        /// Built once at construction from the localized "ToArchieve" text.
        /// </summary>
        public ObservableHashSet<RewardsGlobals.RewardStatusStruct> RewardsStatusBar {get;set;} = CommonMethods.populateRewardStatus(UserDialogs.Instance.GetLocalizedMessages("ToArchieve"));
        public List<Entry> CurrentMonthAgentRankingsEntries { get; set; }
        public List<Entry> PreviousMonthAgentRankingsEntries { get; set; }

        /// <summary>
        /// InitializeComponent runs first so the named XAML elements exist; the fresh
        /// CampaignBannerViewModel is then set as BindingContext, and most handlers below cast
        /// BindingContext back to that type.
        /// </summary>
        public HomePage()
        {
            this.InitializeComponent();
            BindingContext = new CampaignBannerViewModel();
            
            AnalyticsHelper.EventRegister(GeneralNames.LanguageSelected, GeneralNames.CurrentLanguage, _language, GeneralNames.AppLanguage, _language);

            NavigationPage.SetHasNavigationBar(this, false);
        }

        /// <summary>
        /// Maps a campaign type number to the analytics event name: Featured gives isFeatTapped,
        /// Rewards gives isRewardTapped, and every other value, including Text, Link or a number
        /// outside the enum, falls to isPromotionTapped.
        /// </summary>
        private string getTypeOfCampaign(int currentCampaign)
        {
            string typeCampaign;
            switch ((CampaignTypes)currentCampaign)
            {
                case CampaignTypes.Featured:
                    typeCampaign = GeneralNames.isFeatTapped;
                    break;
                case CampaignTypes.Rewards:
                    typeCampaign = GeneralNames.isRewardTapped;
                    break;
                default: typeCampaign = GeneralNames.isPromotionTapped;
                    break;
            }
            return typeCampaign;
        }

        #region ranking row template

        /// <summary>
        /// Looks in the page's own resources first and falls back to the application resources, so
        /// a page-level converter with the same key takes precedence; the cast fails if the stored
        /// value is not an IValueConverter.
        /// </summary>
        private IValueConverter findConverter(string key)
        {
            if (Resources != null && Resources.TryGetValue(key, out var value))
            {
                return (IValueConverter)value;
            }

            return (IValueConverter)Application.Current.Resources[key];
        }

        /// <summary>
        /// The width is bound one way to a property of the row's item through the converter, so
        /// each row's column sizes follow that item's show flags.
        /// </summary>
        private ColumnDefinition createBoundColumn(string path, IValueConverter widthConverter)
        {
            var column = new ColumnDefinition();
            column.SetBinding(ColumnDefinition.WidthProperty, new Binding(path, BindingMode.OneWay, widthConverter));
            return column;
        }

        /// <summary>
        /// The label's text is bound to the row item's property at the given path, and it is placed
        /// in the given grid column.
        /// </summary>
        private Label createRowLabel(string path, int column, LayoutOptions horizontalOptions)
        {
            var label = new Label
            {
                HorizontalOptions = horizontalOptions,
                VerticalOptions = LayoutOptions.Center
            };
            Grid.SetColumn(label, column);
            label.SetBinding(Label.TextProperty, new Binding(path));
            return label;
        }

        /// <summary>
        /// The factory lambda runs once per created cell, so converters are looked up and the grid
        /// rebuilt for every row. Columns 0 and 2 to 5 take their width from the show flags through
        /// widthConverter, while column 1 for the name is fixed at 20 star. The column index in
        /// each createRowLabel call must match this column order.
        /// </summary>
        private DataTemplate createRankingRowTemplate()
        {
            return new DataTemplate(() =>
            {
                var widthConverter = findConverter("widthConverter");

                var rowGrid = new Grid();
                // Row background follows the item's IsWinner value through the resource converter.
                rowGrid.SetBinding(VisualElement.BackgroundColorProperty, new Binding("IsWinner", BindingMode.OneWay, findConverter("isWinnerToBgColorConverter")));

                rowGrid.ColumnDefinitions.Add(createBoundColumn("showRank", widthConverter));
                rowGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(20, GridUnitType.Star) });
                rowGrid.ColumnDefinitions.Add(createBoundColumn("showResult", widthConverter));
                rowGrid.ColumnDefinitions.Add(createBoundColumn("showJobRole", widthConverter));
                rowGrid.ColumnDefinitions.Add(createBoundColumn("showOrgName", widthConverter));
                rowGrid.ColumnDefinitions.Add(createBoundColumn("showOrgCode", widthConverter));

                rowGrid.Children.Add(createRowLabel("Rank", 0, LayoutOptions.Center));
                rowGrid.Children.Add(createRowLabel("FullName", 1, LayoutOptions.Start));
                rowGrid.Children.Add(createRowLabel("Result", 2, LayoutOptions.Start));
                rowGrid.Children.Add(createRowLabel("JobRole", 3, LayoutOptions.Start));
                rowGrid.Children.Add(createRowLabel("OrganisationName", 4, LayoutOptions.Start));
                rowGrid.Children.Add(createRowLabel("OrganisationCode", 5, LayoutOptions.Start));

                return new ViewCell
                {
                    View = new ContentView
                    {
                        Margin = new Thickness(5, 2, 0, 0),
                        Content = rowGrid
                    }
                };
            });
        }

        #endregion

        #region helper methods

        /// <summary>
        /// Only hides the campaign stack; animations and padding are left as they are.
        /// </summary>
        private void resetViewForNewCampaignLoad()
        {
            stackLayoutCampaign.IsVisible = false;
        }

        /// <summary>
        /// Adds a handler to populateView instead of filling the banner now. Nothing appears until
        /// the view model raises populateView, and each call adds another handler, so two calls run
        /// both on every raise. The default of -1 accepts any campaign type; otherwise the banner
        /// is shown only when currentCampaignType equals the cast value, e.g. passing
        /// (int)CampaignTypes.Rewards ignores featured and promo campaigns. The try block covers
        /// only the subscription, not exceptions thrown when the handler later runs.
        /// </summary>
        protected void populateCarouselSource(int currentCampeign = -1)
        {
            try
            {
                ((CampaignBannerViewModel)BindingContext).populateView += () =>
                {
                    // see if there is an active campaign first
                    var hasActiveCampaign = ((CampaignBannerViewModel)BindingContext).displayingCampaign is object ?
                                            (((CampaignBannerViewModel)BindingContext).displayingCampaign.ShowCampaignOnBanner ? true : false)
                                            : false;
                    // A campaign counts only when one is displaying and its ShowCampaignOnBanner
                    // is set; a non-matching type falls to the else branch below, which slides the
                    // banner parts away.
                    if (hasActiveCampaign && (((CampaignBannerViewModel)BindingContext).currentCampaignType == (CampaignTypes)currentCampeign || currentCampeign == -1))
                    {
                        // Remembered so the CTA and menu buttons can reopen the same campaign kind
                        // later.
                        currentBannerType = ((CampaignBannerViewModel)BindingContext).currentCampaignType;
                        Campaign currentCampaign = ((CampaignBannerViewModel)BindingContext).displayingCampaign;

                        campaignTitle.Text = currentCampaign.ProductGroup;
                        campaignBannerTitle.Text = currentCampaign.Description;
                        campaignContent.Text = currentCampaign.Messages;
                        // The campaign's image bytes are turned into a bitmap and framed at 320 by
                        // 320 for the banner.
                        campaignImage_1.Source = AppUtilities.GetImageFrameEdited(false, new Bitmap(currentCampaign.CampaignImageArray), 320, 320, false);
                        menuActionActivityRings.IsVisible = false;
                        menuActionCampaignButton.IsVisible = true;
                        menuButton.IsVisible = false;
                        bottomDisplay.IsVisible = true;
                        // hasActiveCampaign is always true inside this branch, so the stack
                        // becomes visible here.
                        this.stackLayoutCampaign.IsVisible = hasActiveCampaign;
                        // Uses the frame's current laid-out width, so the value depends on the
                        // frame already having been measured.
                        this.bottomDisplay.WidthRequest = bottomDisplayFrame.Width;
                        this.StackLayoutTop.BackgroundColor = Color.White;

                        // Title, banner title and separator are visible only for Featured
                        // campaigns and hidden for every other type.
                        if (((CampaignBannerViewModel)BindingContext).currentCampaignType == CampaignTypes.Featured)
                        {
                            campaignBannerTitle.IsVisible = true;
                            campaignTitle.IsVisible = true;
                            campaignSeperator.IsVisible = true;
                        }
                        else
                        {
                            campaignBannerTitle.IsVisible = false;
                            campaignTitle.IsVisible = false;
                            campaignSeperator.IsVisible = false;
                        }

                        if (((CampaignBannerViewModel)BindingContext).currentCampaignType == CampaignTypes.Rewards)
                        { 
                            campaignTitle.Text = UserDialogs.Instance.GetLocalizedMessages("RewardsTitle").ToUpper();
                        }

                        this.nextButton.IsVisible = false;
                        this.previousButton.IsVisible = false;

                        userInteractionStackLayouOnTop.IsVisible = ((CampaignBannerViewModel)BindingContext).currentCampaignType == CampaignTypes.Rewards;

                        // Both dates use the "ddd d MMM yyyy" pattern, giving abbreviated day
                        // name, day, abbreviated month and four-digit year in the current culture.
                        campaignDateRange.Text = $"{currentCampaign.EffectiveStartDate.ToString("ddd d MMM yyyy")} to {currentCampaign.EffectiveEndDate.ToString("ddd d MMM yyyy")}";

                        if (((CampaignBannerViewModel)BindingContext).currentCampaignType != CampaignTypes.Rewards)
                        {
                            // Text campaigns get the localized "Promotions" label; Featured and
                            // Link campaigns get an empty banner name.
                            CampaignBannerName = ((CampaignBannerViewModel)BindingContext).currentCampaignType == CampaignTypes.Text ? UserDialogs.Instance.GetLocalizedMessages("Promotions") : "";
                            campaignSupportingText.IsVisible = true;
                            primaryCTAButton.Text = UserDialogs.Instance.GetLocalizedMessages("readMore");
                            campaignSupportingText.Text = currentCampaign.Headline;
                            // An argument of 0 is logged as a featured tap directly; any other
                            // value, including -1, goes through getTypeOfCampaign.
                            AnalyticsHelper.EventRegister(currentCampeign == 0 ? GeneralNames.isFeatTapped : getTypeOfCampaign(currentCampeign) ,GeneralNames.CampaignUniqueCode, currentCampaign.Code);

                            // When CTA1 is not clickable, both CTA buttons are hidden. Otherwise
                            // the primary button shows CTA1's text, replacing the "readMore" text
                            // set above.
                            switch (currentCampaign.IsCTAButton1Clikable)
                            {
                                case false:
                                    primaryCTAButton.IsVisible = false;
                                    seconderyCTAButton.IsVisible = false;
                                    break;
                                default:
                                    primaryCTAButton.Text = currentCampaign.CTA1ButtonText;
                                    primaryCTAButton.IsVisible = true;
                                    break;
                            }

                            // A clickable CTA2 only gets its text here; its visibility is left as
                            // it was, so it shows only if no earlier step hid it.
                            switch (currentCampaign.IsCTAButton2Clickable)
                            {
                                case true:
                                    seconderyCTAButton.Text = currentCampaign.CTA2ButtonText;
                                    break;
                                default:
                                    seconderyCTAButton.IsVisible = false;
                                    break;
                            }

                            if (userInteractionStackLayouOnTop.IsVisible)
                            {
                                _ = userInteractionStackLayouOnTop.TranslateTo(this.Width - this.userInteractionStackLayouOnTop.Width, 0, 1000);
                            }

                            // Together with the padding below, this is the "banner shown" layout;
                            // the else branch and hideCampaignStack use offset 15 and padding 10
                            // for the "banner hidden" layout.
                            _ = bottomDisplay.TranslateTo(5, 10, 1000);

                            this.StackLayoutTop.Padding = new Thickness(5, 0, 0, 0);
                        }
                        else
                        {
                            // Rewards campaigns take the upper-cased rewards title as banner name
                            // and skip the CTA and analytics setup above.
                            CampaignBannerName = UserDialogs.Instance.GetLocalizedMessages("RewardsTitle").ToUpper();
                        }
                    }
                    else
                    {
                        // No matching active campaign: the top panel slides right by the page
                        // width, out of view, and the bottom display and padding return to the
                        // hidden layout.
                        if (userInteractionStackLayouOnTop.IsVisible)
                        {
                            _ = userInteractionStackLayouOnTop.TranslateTo(this.Width, 0, 1000);
                        }
                        _ = bottomDisplay.TranslateTo(5, 15, 1000);
                        this.StackLayoutTop.Padding = new Thickness(10, 10, 10, 10);
                    }
                };
            }
            catch(Exception ex)
            {
                // Only the exception message is written to the debug output, under the "XAB"
                // category; the page carries on.
                System.Diagnostics.Debug.WriteLine("XAB", ex.Message);
            }
        }

        /// <summary>
        /// Same hidden layout as the populateView else branch, plus explicitly hiding the campaign
        /// stack.
        /// </summary>
        private void hideCampaignStack()
        {
            this.stackLayoutCampaign.IsVisible = false;
            if (userInteractionStackLayouOnTop.IsVisible)
            {
                _ = userInteractionStackLayouOnTop.TranslateTo(this.Width, 0, 1000);
            }
            _ = bottomDisplay.TranslateTo(5, 15, 1000);
            this.StackLayoutTop.Padding = new Thickness(10, 10, 10, 10);
        }

        /// <summary>
        /// Only acts while allCampaigns is null; once it holds campaigns, the current banner state
        /// is left untouched.
        /// </summary>
        private void confgiureView()
        {
            if (allCampaigns is null)
            {
                hideCampaignStack();
            }
        }
        #endregion

        #region Views helper methods
        protected override void OnAppearing()
        {
            base.OnAppearing();

            // Metrics logging is started without awaiting, so appearing is not delayed by it.
            _ = AppUtilities.LogMetrics();
        }

        /// <summary>
        /// Returning true stops the default back navigation. Instead the page restores the stacked
        /// views, when the close button has text, and pushes the product bundles page with rating
        /// and upload turned off.
        /// </summary>
        protected override bool OnBackButtonPressed()
        {
            if (!string.IsNullOrEmpty(tabCloseButton.Text))
                handleCloseStackViewsAnimate(false);

            _ = Navigation.PushAsync(FreshPageModelResolver.ResolvePageModel<ProductBundlesPageModel>(new { showRate = false, showUpload = false }));
            return true;
        }

        /// <summary>
        /// Contains no await, so it runs to completion synchronously and callers that await it get
        /// a finished task. It chooses which views to move from the banner state. When the banner
        /// is hidden or Featured, only featuredFrameDisplayContainer moves. For any other visible
        /// type, the banner stack and every child of stackBottomLayoutTwo move together.
        /// </summary>
        private async Task handleCloseStackViewsAnimate(bool isClosed)
        { 
            energyPricingExpandedView.IsVisible = false;
            targetTableCardview.IsVisible = false;

            // Closing hides the gauge area and opening shows it again.
            gaugeAndOtherStackLayout.IsVisible = !isClosed;

            var viewToMove = new List<View>();
            CampaignTypes currentCampaign = ((CampaignBannerViewModel)BindingContext).currentCampaignType;
            var isFeaturedBottomLineChart = (stackLayoutCampaign.IsVisible && currentCampaign == CampaignTypes.Featured);

            if (isFeaturedBottomLineChart || !stackLayoutCampaign.IsVisible)
            {
                // all charts on the bottom
                viewToMove.Add(featuredFrameDisplayContainer);
            }
            else if(stackLayoutCampaign.IsVisible && currentCampaign != CampaignTypes.Featured)
            {
                // all channels on the position of the featured including the featured
                viewToMove.Add(stackLayoutCampaign);
                // Get all the frames at it's position to move them up as well when view is closed.
                viewToMove.AddRange(stackBottomLayoutTwo.Children.OfType<View>().ToList());
            }

            
            // Move all the frames together
            foreach (var childOfFrame in viewToMove)
                if (isClosed && ((currentCampaign == CampaignTypes.Featured && stackLayoutCampaign.IsVisible) || !stackLayoutCampaign.IsVisible))
                    _ = childOfFrame.TranslateTo(0, -stackRankChart.TranslationY, 0);
                else
                {
                    _ = childOfFrame.TranslateTo(0, 0, (uint)250);
                }
        }

        /// <summary>
        /// Depends on currentBannerType recorded by the populateView handler, not on the view
        /// model's live type. Text and Link share the promo reader, and unknown types do nothing.
        /// </summary>
        private void showCampaignforCurrentBannerType()
        {
            switch (currentBannerType)
            {
                case CampaignTypes.Featured:
                    ((CampaignBannerViewModel)BindingContext).readFeaturedCampaign();
                    return;
                case CampaignTypes.Text:
                case CampaignTypes.Link:
                    ((CampaignBannerViewModel)BindingContext).readPromoCampaign();
                    return;
                case CampaignTypes.Rewards:
                    ((CampaignBannerViewModel)BindingContext).showRewardsCampaign();
                    break;
                default:
                    break;
            }
        }

        /// <summary>
        /// For rewards campaigns the secondary button only shows the feedback alert; for every
        /// other type it reopens the campaign through showCampaignforCurrentBannerType.
        /// </summary>
        private void seconderyCTAButton_Clicked(object sender, EventArgs e)
        {
            if (((CampaignBannerViewModel)BindingContext).currentCampaignType == CampaignTypes.Rewards)
            {
                _ = UserDialogs.Instance.AlertAsync(UserDialogs.Instance.GetLocalizedMessages("feedBackSentMessage"), okText: UserDialogs.Instance.GetLocalizedMessages("ByeMessage"));
                return;
            }
            showCampaignforCurrentBannerType();
        }

        /// <summary>
        /// The as cast passes null to the popover data when defaultDataTemplate's context is not a
        /// TargetsViewModel, while the direct cast on the next call throws if it is not a
        /// BaseViewModelTargets.
        /// </summary>
        private void openRankingWebView()
        {
            SecondaryNavigationPresentModel secondaryNavigationPresentModel = new SecondaryNavigationPresentModel();
            secondaryNavigationPresentModel.SetData(
                new
                {
                    TargetsViewModel = defaultDataTemplate.BindingContext as TargetsViewModel,
                    webViewType = WebViewType.RANK
                });
            _ = ((BaseViewModelTargets)defaultDataTemplate.BindingContext).DisplayPopOverAync(secondaryNavigationPresentModel);
        }

        /// <summary>
        /// Hides the pricing card and pushes forceGrid down 150 units to make room for the tariff
        /// card and its questions; goBackTariffView undoes each of these steps.
        /// </summary>
        private void openTariffReviewFlow()
        {
            energyPricingCardview.IsVisible = false;
            forceGrid.Margin = new Thickness(0, 150, 0, 0);
            tariffCardview.IsVisible = true;
            typeOfQuestionsStackLayout.IsVisible = true;
            closeButtonTariffStackLayout.IsVisible = true;
        }

        /// <summary>
        /// goBackFixedBundleView reverses this swap.
        /// </summary>
        private void openEligibleFixedBundleFlow()
        {
            energyPricingCardview.IsVisible = false;

            fixedBundleCardView.IsVisible = true;
        }

        /// <summary>
        /// Finds the collapsed row whose ClassId equals the quote's Stable_WREQUID. Every row above
        /// it slides up by that row's Y over 350 ms. The shared expanded view is rebound to this
        /// quote and grown to fit the page. For example, a match at index 2 with Y 120 slides
        /// children 0 and 1 up by 120, and the expanded view starts toward -120. If no row matches,
        /// IndexOf returns -1, the loop is skipped and the expanded view starts toward 0.
        /// </summary>
        private void onClickSeeDetails(EnergyPricingSearchListModel energyPricingSearchListModel)
        {
            energyPricingExpandedView.IsVisible = false;

            var energyStackGrid = energyPricingStackLayout.Children.OfType<Grid>()
                                            .Where(x => x.ClassId == energyPricingSearchListModel.EnergyMarketQuote.Stable_WREQUID)
                                            .FirstOrDefault();
            var energyStackGridIndex = energyPricingStackLayout.Children.IndexOf(energyStackGrid);


            // animate everything up to where the non expanded cell is
            for (int i = 0; i < energyStackGridIndex; i++)
            {
                var child = energyPricingStackLayout.Children[i];

                if (child != energyPricingExpandedView)
                {
                    _ = child.TranslateTo(0, -energyStackGrid.Y, (uint)350, Easing.Linear);
                }
            }

            // move the expanded grid to the position of the none expanded grid
            _ = energyPricingExpandedView.TranslateTo(0, energyStackGridIndex <= 0 ? 0 : -energyStackGrid.Y, (uint)350, Easing.Linear);



            // set the bindings for the expanded cell
            energyPricingExpandedView.SetBinding(View.BindingContextProperty, new Binding
            {
                Source = energyPricingSearchListModel
            });

            EnergyTrackingHelper.EnergySelectionPress(energyPricingSearchListModel.EnergyMarketQuote.Stable_WREQUID);

            // A second translation toward y 60 is started right after the first one.
            _ = energyPricingExpandedView.TranslateTo(0, 60, (uint)350, Easing.Linear);
            // With a PageHeight of 800 the expanded view requests 600 and the pricing card 710.
            energyPricingExpandedView.HeightRequest = ((BaseViewModelTargets)BindingContext).PageHeight - 200;
            energyPricingCardview.HeightRequest = ((BaseViewModelTargets)BindingContext).PageHeight - 90;
            energyCurrentExpandedGrid.IsVisible = true;

        }

        /// <summary>
        /// Passes the ClassId of the nearest enclosing Grid, which identifies the pricing row, to
        /// pricingMonthlyAnnualMeasurePressed when it is non-null.
        /// </summary>
        private void pricingOnMonthlyAnnualClicked(TargetTypes type, View view)
        {
            Grid grid = FindparentGrid(view);

            pricingMonthlyAnnualMeasurePressed?.Invoke(type, view, grid.ClassId);
        }

        /// <summary>
        /// Walks up the Parent chain recursively until a Grid is found. It throws if an ancestor
        /// before that Grid is not a View, or if the chain runs out.
        /// </summary>
        private Grid FindparentGrid(View view)
        {
            if (!(view.Parent is Grid grid))
            {
                return FindparentGrid((View)view.Parent);
            }

            return grid;
        }
        #endregion

        /// <summary>
        /// Fetches the current user's quotes and opens the tariff review only when IsValidPricePlan
        /// accepts them against the configured opt-out product group and description; otherwise
        /// nothing visible happens.
        /// </summary>
        private async void energyPricingCurrentPressed(object sender, EventArgs e)
        {
            var pricingData = await EnergyPricingDataService.GetQuotesOrNull(((CampaignBannerViewModel)BindingContext).currentUser, false);

            if (AppUtilities.IsValidPricePlan(AppUtilities.emf.txtAppConfigOptOutProductGroup, AppUtilities.emf.txtAppConfigOptOutProductDescription, pricingData)){
                openTariffReviewFlow();
            }
        }

        private void goBackTariffView()
        {
            energyPricingCardview.IsVisible = true;
            forceGrid.Margin = new Thickness(0, 0, 0, 0);
            typeOfQuestionsStackLayout.IsVisible = false;
            closeButtonTariffStackLayout.IsVisible = false;
            dontHavePhotoGrid.IsVisible = true;
            tariffCardview.IsVisible = false;

            // Also resets any translation left on the pricing stack itself.
            energyPricingStackLayout.TranslationY = 0;
        }

        private void goBackFixedBundleView()
        {
            energyPricingCardview.IsVisible = true;
            fixedBundleCardView.IsVisible = false;

            energyPricingStackLayout.TranslationY = 0;
        }

        private void fixedBundleButtonSeeDetailsButtonPressed(object sender, EventArgs e)
        {
            _ = PopupNavigation.Instance.PushAsync(new EnergySingleMarketQuoteView(eligibleFixedBundleForYou));
        }

        /// <summary>
        /// Only CI agents with IsCIEnabled reach the product bundles page. CI agents without it and
        /// all other agent types get the same localized alert.
        /// </summary>
        private void goToEnergyReview_Tapped(object sender, EventArgs eventArgs)
        {
            if(((CampaignBannerViewModel)BindingContext).currentUser.UserType == AgentTypes.CIAgent)
            {
                if ((bool)((CampaignBannerViewModel)BindingContext)?.currentUser.IsCIEnabled)
                {
                    _ = Navigation.PushAsync(FreshPageModelResolver.ResolvePageModel<ProductBundlesPageModel>(new { showRate = false, showUpload = false }));
                }
                else
                {
                    _ = UserDialogs.Instance.AlertAsync(UserDialogs.Instance.GetLocalizedMessages("NotCIAgentMessage"), okText: UserDialogs.Instance.GetLocalizedMessages("ByeMessage"));
                }

                return;

            }

            _ = UserDialogs.Instance.AlertAsync(UserDialogs.Instance.GetLocalizedMessages("NotCIAgentMessage"), okText: UserDialogs.Instance.GetLocalizedMessages("ByeMessage"));
        }

        #region Docking Panel Methods / Actions
        private void openingAllRankPanel_Handler(object sender, EventArgs e)
        {
            openRankingWebView();
        }

        /// <summary>
        /// The confirmation cancel is awaited before the tariff views are swapped back.
        /// </summary>
        private async void btnCloseTariffReview_Handler(object sender, EventArgs e)
        {
            await cancelForceConfirmationReceived();
            goBackTariffView();
        }
        private void dockingPanelRank_Clicked(object sender, EventArgs e)
        {
            openRankingWebView();
        }
        /// <summary>
        /// The stacked views start closing without being awaited, and the dismissal with its fixed
        /// reason text is then posted for the current agent number.
        /// </summary>
        private async void dockingPanelCampaign_ClickedAsync()
        {
            _ = handleCloseStackViewsAnimate(true);
            await civfSuggestedDismissed("Closed by the Agent - Stack");
        }
        /// <summary>
        /// Toggles the menu first, then acts on the view model's current type. Featured opens the
        /// featured web view popover and logs a tap with the campaign code. Text, Link and Rewards
        /// reopen the campaign through currentBannerType, which can differ from this type if
        /// populateView has not run for it.
        /// </summary>
        private async void menuActionCampaignButton_Clicked(object sender, EventArgs e)
        {
            await handleCloseMenuViewsAnimate();
            switch (((CampaignBannerViewModel)BindingContext).currentCampaignType)
            {
                case CampaignTypes.Featured:
                    var popoverNavigationPageModel = new SecondaryNavigationPresentModel();
                    popoverNavigationPageModel.SetData(new
                    {
                        TargetsViewModel = defaultDataTemplate.BindingContext as TargetsViewModel,
                        webViewType = WebViewType.Featured
                    });
                    _ = ((BaseViewModelTargets)defaultDataTemplate.BindingContext).DisplayPopOverAync(popoverNavigationPageModel);
                    AnalyticsHelper.EventRegister(GeneralNames.isFeatTapped, GeneralNames.CampaignUniqueCode, ((CampaignBannerViewModel)BindingContext).displayingCampaign.Code);
                    break;
                case CampaignTypes.Text:
                case CampaignTypes.Link:
                    showCampaignforCurrentBannerType();
                    break;
                case CampaignTypes.Rewards:
                    showCampaignforCurrentBannerType();
                    return;
            }
        }
        private async void dockingMenuClick(object sender, EventArgs e)
        {
            await handleCloseMenuViewsAnimate();
        }
        /// <summary>
        /// Works as a toggle on menuPopUpFrame's visibility. Closing restores the stacked views and
        /// shows the bars icon. Opening tints the docking container at alpha 51 of 255, about 20
        /// percent, and shows the close icon.
        /// </summary>
        private async Task handleCloseMenuViewsAnimate()
        {
            if (menuPopUpFrame.IsVisible)
            {
                await handleCloseStackViewsAnimate(false);
                menuPopUpFrame.IsVisible = false;
                menuButton.Text = FontAwesomeIcons.BarsIcon;
            }
            else
            {
                dockingPanelContainerView.BackgroundColor = Color.FromRgba(19, 81, 180, 51);
                menuPopUpFrame.IsVisible = true;
                menuButton.Text = FontAwesomeIcons.TimesIcon;
            }
        }
        private void onLogoutPressed(object sender, EventArgs e)
        {
            ((CampaignBannerViewModel)BindingContext).onLogoutPressed();
        }
        #endregion

        /// <summary>
        /// Opens the tariff review directly, without the price plan check that
        /// energyPricingCurrentPressed applies.
        /// </summary>
        private async void homepageMainToTariff_Clicked(object sender, EventArgs e)
        {
            openTariffReviewFlow();
        }

        /// <summary>
        /// Swaps the question and photo views for the submitted confirmation; tariffCardview itself
        /// stays visible.
        /// </summary>
        private void submitButtonTapped(object sender, EventArgs e)
        {
            typeOfQuestionsStackLayout.IsVisible = false;
            closeButtonTariffStackLayout.IsVisible = false;
            dontHavePhotoGrid.IsVisible = false;


            tariffSubmittedGrid.IsVisible = true;

        }

        private void subjectToFlogicPIS_Clicked(object sender, EventArgs e)
        {
            // The Uri constructor throws if the configured offer text is null or not a valid
            // absolute URI.
            Flogic.OpenWeb(new Uri(AppUtilities.emf.txtAppConfigFlogicOfferPIS));
        }

        #region Reward Methods / Actions

        private async Task civfSuggestedDismissed(string reason)
        {
            // Sends the reason text with the current user's agent number; exceptions from the call
            // reach the awaiting caller.
            await AppEntry.CiVFPostCall.SuggestDismiss(((CampaignBannerViewModel)BindingContext).currentUser.AgentNumber, reason);
        }
        #endregion

        #region PropertyChangedEvent
        /// <summary>
        /// The class lists INotifyPropertyChanged itself, so listeners going through that interface
        /// use this hiding event, while code holding a BindableObject reference subscribes to the
        /// base event instead.
        /// </summary>
        public new event PropertyChangedEventHandler PropertyChanged;
        /// <summary>
        /// CallerMemberName fills in the calling member's name, so the CampaignBannerName setter
        /// raises the event with "CampaignBannerName".
        /// </summary>
        private void OnPropertyChanged([CallerMemberName] string propertyName = "")
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }

        #endregion
    }
}
