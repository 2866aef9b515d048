using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using FendaRex.Elnovia.Constants;
using FendaRex.Elnovia.DataTemplateSelectors;
using FendaRex.Elnovia.Helpers;
using FendaRex.Elnovia.Models;
using FreshMvvm;
using Microcharts.Forms;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;


namespace FendaRex.Elnovia.Pages
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class HomePageHub : ContentPage
    {
        public HomePageHub()
        {
            InitializeComponent();
            Title = AppResources.Home;
            BindingContext = this;
            // The hub cards built in the numbered pieces fill the selector's empty XAML slots.
            var selector = (HubComponentTemplateSelector)Resources["componentTemplateSelector"];
            selector.CmsPageTemplate = CreateCmsComponentTemplate();
            selector.MessagePageTemplate = CreateMessageComponentTemplate();
            selector.LeagueTemplate = new DataTemplate(LoadDataTemplate);
            selector.MyPerformanceInfographicTemplate = CreatePerformanceInfographicTemplate();
            selector.MyAwardsInfographicTemplate = new DataTemplate(CreateMyAwardsCell);
            selector.ClaimFormTemplate = new DataTemplate(CreateClaimFormsComponentCell);
        }

        private void RedeemPointsButton_Clicked(object sender, EventArgs args)
        {
            // Push is not awaited, so the handler returns at once and repeated taps can push more
            // pages.
            _ = Navigation.PushAsync(new RedeemPointsPage());
        }

        // The tile tap of the XAML LinksTemplate: the page's redeem action.
        private void Handle_Clicked(object sender, EventArgs e) => RedeemPointsButton_Clicked(sender, e);

        // The "Fetching data" overlay's spinner runs while the page is shown.
        private void ContentPage_Appearing(object sender, EventArgs e) => indicator.IsRunning = true;

        private void ContentPage_Disappearing(object sender, EventArgs e) => indicator.IsRunning = false;

        private void ClearListItemSelection(object sender, SelectedItemChangedEventArgs e)
        {
            (sender as ListView).SelectedItem = null;
        }

        private void LinksList_LinkTapped(object sender, ItemTappedEventArgs e)
        {
            string url = (e.Item as LinkItem)?.Link;
            if (!string.IsNullOrWhiteSpace(url) && Uri.IsWellFormedUriString(url, UriKind.Absolute))
                Task.Run(() => Device.OpenUri(new Uri(url)));
        }

        // The pie-chart card (MyPerformancePieChartTemplate) takes its chart from its model.
        private void ChartView_BindingContextChanged(object sender, EventArgs e)
        {
            var chartView = (ChartView)sender;
            chartView.Chart = (chartView.BindingContext as MyPerformancePieChartDisplayModel)?.Chart;
        }

        // The infographic card (HomePageHub.PerformanceInfographic) takes its chart from its model.
        private void ChartView_BindingContextChanged_2(object sender, EventArgs e)
        {
            var chartView = (ChartView)sender;
            chartView.Chart = (chartView.BindingContext as MyPerformanceInfographicDisplayModel)?.Chart;
        }

        // One carousel page of the message card (HomePageHub.CmsMessageTemplates): teaser image, title and teaser text.
        private DataTemplate CreateArticleTemplate()
        {
            return new DataTemplate(() =>
            {
                var teaserImage = new Image { HeightRequest = 120d, Aspect = Aspect.AspectFill };
                teaserImage.SetBinding(Image.SourceProperty, "TeaserImage");
                var titleLabel = new Label { Style = FindStyle("messagePageHubComponentTitleLabelStyle") };
                titleLabel.SetBinding(Label.TextProperty, "Title");
                titleLabel.SetBinding(IsVisibleProperty, "ShowTitle");
                var teaserLabel = new Label { Style = FindStyle("messagePageHubComponentTeaserLabelStyle") };
                teaserLabel.SetBinding(Label.TextProperty, "TeaserText");
                teaserLabel.SetBinding(IsVisibleProperty, "ShowTeaserText");
                return new StackLayout { Children = { teaserImage, titleLabel, teaserLabel } };
            });
        }

        // A league row of the league card (HomePageHub.LeagueTemplate): the row template of the header list.
        private object LoadParticipantTemplate() => LeagueParticipantList.ItemTemplate.CreateContent();

        // Claim-form cards open nothing, as on the 004 hub pages.
        private void ClaimFormsComponentTapped(object sender, EventArgs e)
        {
        }

        const int RecordsPerPage = 5;
        int LeagueStart, ClaimFormsStart;

        private void LeaguePrevious_Clicked(object sender, EventArgs e) => LeagueStart = ShowPage(Global.leagueDisplayModel, ((LeagueDisplayModel)((View)sender).BindingContext).Data.Items, LeagueStart, -RecordsPerPage, (View)sender);

        private void LeagueNext_Clicked(object sender, EventArgs e) => LeagueStart = ShowPage(Global.leagueDisplayModel, ((LeagueDisplayModel)((View)sender).BindingContext).Data.Items, LeagueStart, RecordsPerPage, (View)sender);

        private void ClaimFormsPrevious_Clicked(object sender, EventArgs e) => ClaimFormsStart = ShowPage(Global.claimFormsDisplayModel, ((ClaimFormDisplayModel)((View)sender).BindingContext).Data.Items, ClaimFormsStart, -RecordsPerPage, (View)sender);

        private void ClaimFormsNext_Clicked(object sender, EventArgs e) => ClaimFormsStart = ShowPage(Global.claimFormsDisplayModel, ((ClaimFormDisplayModel)((View)sender).BindingContext).Data.Items, ClaimFormsStart, RecordsPerPage, (View)sender);

        /// <summary>
        /// Pages a card through the full list the hub loaded, as the 004 hub pages do; the card's
        /// arrow grid holds Previous at child 1 and Next at child 2. Returns the new start.
        /// </summary>
        static int ShowPage<T>(IList<T> all, IList<T> shown, int start, int step, View arrow)
        {
            if (all == null || start + step < 0 || start + step >= all.Count)
                return start;
            start += step;
            shown.Clear();
            foreach (T item in all.Skip(start).Take(RecordsPerPage))
                shown.Add(item);
            var arrows = ((Grid)arrow.Parent).Children;
            arrows[1].IsVisible = start > 0;
            arrows[2].IsVisible = start + RecordsPerPage < all.Count;
            return start;
        }
    }
}
