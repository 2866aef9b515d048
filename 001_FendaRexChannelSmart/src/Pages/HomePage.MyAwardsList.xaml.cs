/*
 * Builds the "My Awards" card of the home page in code and handles taps on home page tiles and
 * lists. LoadMyAwardsTemplate assembles a framed three-column grid: a horizontally scrolling list
 * bound to ListData in the middle, with previous and next arrow labels on either side whose
 * visibility follows view model flags. Arrow taps load the home data, ask the user service for the
 * adjacent month's awards using the current header's month-year value, pause, then reload the
 * HomePageViewModel page data. Other handlers open popups or pages for pathways, the training
 * calendar, mobile content and expected sales.
 */
namespace FendaRex.Elnovia.Pages
{
    using System;
    using System.ComponentModel;
    using System.Threading.Tasks;
    using FendaRex.Elnovia.DataTemplateSelectors;
    using FendaRex.Elnovia.Helpers;
    using FendaRex.Elnovia.Interfaces;
    using FendaRex.Elnovia.Models;
    using FendaRex.Elnovia.Pages.Actions;
    using FendaRex.Elnovia.Utilities;
    using FreshMvvm;
    using ImageCircle.Forms.Plugin.Abstractions;
    using Microcharts;
    using Pages;
    using Plugin.Multilingual;
    using Rg.Plugins.Popup.Extensions;
    using Xamarin.Forms;
    using Xamarin.Forms.Xaml;

    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class HomePage : ContentPage, INotifyPropertyChanged
    {
        public HomePage()
        {
            InitializeComponent();
        }

        private async void AddPathwayComponent_Tapped(object sender, Xamarin.Forms.ItemTappedEventArgs e)
        {
            // A pathway is added only when the pathway list has a selection; the popup receives an
            // AddPathway action with a null payload.
            if (pathwayList.SelectedItem is null)
                return;

            var data = new Pair<PathwayActionsViewModel, object>
            {
                First = PathwayActionsViewModel.AddPathway,
                Second = null
            };

            // The popup takes its action as a JSON string, so the pair is serialized first; the
            // false argument pushes it without animation.
            var json = data.ToJson();
            await Navigation.PushPopupAsync(new Pages.Actions.PathwayActions(json), false);
        }

        /// <summary>
        /// Wired to ItemSelected so a tapped row does not stay highlighted in the awards list.
        /// </summary>
        private void ClearListItemSelection(object sender, EventArgs e)
        {
            if (sender is null)
                return;

            // This is an exact type comparison, so a subclass of ListView raising the event would
            // keep its selection.
            if (sender.GetType().Equals(typeof(ListView)))
            {
                ((ListView)sender).SelectedItem = null;
            }
        }

        /// <summary>
        /// Overload for the tap gesture on the card grid, which raises plain EventArgs.
        /// </summary>
        private async void MyAwardsListComponentTapped(object sender, EventArgs e)
        {
            await Navigation.PushAsync(new Awards());
        }

        /// <summary>
        /// Overload for the list's ItemTapped event, so tapping a row and tapping the card both
        /// open Awards.
        /// </summary>
        private async void MyAwardsListComponentTapped(object sender, ItemTappedEventArgs e)
        {
            await Navigation.PushAsync(new Awards());
        }

        private async void MyAwardsNext_Clicked(object sender, EventArgs e)
        {
            // The month-year shown in the loaded award header is converted to an int and passed
            // on, so it must hold numeric text or Convert.ToInt32 throws.
            var data = await ExecuteAction(s => s.GetHomeData());
            var MyAwardResp = (((HomePageViewModel)data).MyAwardViewData);
            await core.Services.UserService.GetMyNextAwards(Convert.ToInt32(MyAwardResp.Header.MyAwardsMonthYear));
            // The 350 ms pause runs after the service call completes and before the
            // HomePageViewModel page data is reloaded for the card.
            await Task.Delay(350);
            await Core.PageData("HomePageViewModel");
        }

        private async void MyAwardsPrevious_Clicked(object sender, EventArgs e)
        {            
            // Mirrors the next handler, passing the same current header value to the
            // previous-awards call.
            var data = await ExecuteAction(s => s.GetHomeData());
            var MyAwardResp = (((HomePageViewModel)data).MyAwardViewData);
            await core.Services.UserService.GetMyPreviousAwards(Convert.ToInt32(MyAwardResp.Header.MyAwardsMonthYear));
            await Task.Delay(350);
            await Core.PageData("HomePageViewModel");
        }

        private async void UpcomingTrainingCalendarSection_Tapped(object sender, Xamarin.Forms.ItemTappedEventArgs e)
        {
            // Calendar data and the TrainingCalendarViewModel page data are loaded before the page
            // is pushed.
            await ExecuteAction(s => s.GetCalendarData());

            await Core.PageData("TrainingCalendarViewModel");

            await Navigation.PushAsync(new TrainingCalendar());
        }

        private async void DashboardTile_Tapped(object sender, Xamarin.Forms.ItemTappedEventArgs e)
        {
            // Content with no prerequisites opens directly; otherwise the prerequisites popup
            // receives the content serialized to JSON.
            if (MobileContent.PreRequisites.Count == 0)
            {
                // The as cast yields null when MobileContent is not a MobileContentData.
                MobileContentData mcd = MobileContent as MobileContentData;
                MobileContentNothing.OpenContent(mcd);
            }
            else
            {
                await Navigation.PushPopupAsync(new MobileContentPrereq(MobileContent.ToJson()));
            }
        }

        private async void KpiTile_Tapped(object sender, Xamarin.Forms.ItemTappedEventArgs e)
        {
            await Navigation.PushAsync(new ExpectedSales());
        }

        private object LoadMyAwardsTemplate()
        {
            // RecycleElement reuses cells while scrolling; the fixed 650 width lets the enclosing
            // horizontal ScrollView scroll when the column is narrower.
            var myAwardsSalesList = new ListView(ListViewCachingStrategy.RecycleElement)
            {
                StyleId = "MyAwardsSalesList",
                Margin = new Thickness(0),
                VerticalOptions = LayoutOptions.StartAndExpand,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                RowHeight = 50,
                WidthRequest = 650,
                SeparatorVisibility = SeparatorVisibility.None
            };
            // Both bindings resolve against the cell's binding context, which must expose ListData
            // with Items and Header.
            myAwardsSalesList.SetBinding(ListView.ItemsSourceProperty, "ListData.Items");
            myAwardsSalesList.SetBinding(ListView.HeaderProperty, "ListData.Header");
            myAwardsSalesList.ItemSelected += ClearListItemSelection;
            myAwardsSalesList.ItemTapped += MyAwardsListComponentTapped;
            myAwardsSalesList.HeaderTemplate = new DataTemplate(LoadMyAwardsHeaderTemplate);
            myAwardsSalesList.ItemTemplate = new DataTemplate(LoadMyAwardsItemTemplate);

            var titleLabel = new Label
            {
                Style = FindStyle("hubComponentTitleLabelStyle"),
                Text = "My Awards"
            };
            Grid.SetRow(titleLabel, 0);
            Grid.SetColumn(titleLabel, 0);

            var listScroller = new ScrollView
            {
                Orientation = ScrollOrientation.Horizontal,
                HorizontalOptions = LayoutOptions.StartAndExpand,
                Content = myAwardsSalesList
            };
            Grid.SetRow(listScroller, 1);

            // Rows are title, list, and a star row that takes any remaining height.
            var awardsGrid = new Grid
            {
                RowDefinitions =
                {
                    new RowDefinition { Height = GridLength.Auto },
                    new RowDefinition { Height = GridLength.Auto },
                    new RowDefinition { Height = GridLength.Star }
                }
            };
            // The awards grid sits in the middle column of the outer grid, and the 20-wide side
            // columns hold the arrows.
            Grid.SetColumn(awardsGrid, 1);
            var awardsTap = new TapGestureRecognizer();
            awardsTap.Tapped += MyAwardsListComponentTapped;
            awardsGrid.GestureRecognizers.Add(awardsTap);
            awardsGrid.Children.Add(titleLabel);
            awardsGrid.Children.Add(listScroller);

            // Each arrow hides itself when its bound flag is false, so tapping an arrow is
            // possible only while that direction is shown.
            var previousLabel = CreateMyAwardsArrow("<", LayoutOptions.Start, "IsMyAwardsPreviousVisible");
            Grid.SetColumn(previousLabel, 0);
            var previousTap = new TapGestureRecognizer();
            previousTap.Tapped += MyAwardsPrevious_Clicked;
            previousLabel.GestureRecognizers.Add(previousTap);

            var nextLabel = CreateMyAwardsArrow(">", LayoutOptions.End, "IsMyAwardsNextVisible");
            Grid.SetColumn(nextLabel, 2);
            var nextTap = new TapGestureRecognizer();
            nextTap.Tapped += MyAwardsNext_Clicked;
            nextLabel.GestureRecognizers.Add(nextTap);

            var outerGrid = new Grid
            {
                ColumnDefinitions =
                {
                    new ColumnDefinition { Width = new GridLength(20) },
                    new ColumnDefinition { Width = GridLength.Star },
                    new ColumnDefinition { Width = new GridLength(20) }
                }
            };
            outerGrid.Children.Add(awardsGrid);
            outerGrid.Children.Add(previousLabel);
            outerGrid.Children.Add(nextLabel);

            var frame = new Frame
            {
                HasShadow = true,
                Content = outerGrid
            };

            var contentView = new ContentView
            {
                Padding = new Thickness(2),
                Content = frame
            };

            // Returned as object because the DataTemplate factory is a Func<object>.
            return new ViewCell { View = contentView };
        }

        /// <summary>
        /// Builds a 20 by 40 arrow label on a half-transparent black background (#80000000) and
        /// binds its IsVisible to the given path on the binding context.
        /// </summary>
        private Label CreateMyAwardsArrow(string text, LayoutOptions horizontalOptions, string visibilityPath)
        {
            var label = new Label
            {
                Text = text,
                FontFamily = "Segoe MDL2 Assets",
                FontSize = Device.GetNamedSize(NamedSize.Large, typeof(Label)),
                VerticalTextAlignment = TextAlignment.Center,
                HorizontalTextAlignment = TextAlignment.Center,
                TextColor = Color.White,
                BackgroundColor = Color.FromHex("#80000000"),
                WidthRequest = 20,
                HeightRequest = 40,
                HorizontalOptions = horizontalOptions,
                VerticalOptions = LayoutOptions.Center
            };
            label.SetBinding(VisualElement.IsVisibleProperty, visibilityPath);
            return label;
        }

        /// <summary>
        /// Page resources are checked before application resources. The method returns null when
        /// neither holds the key or the value is not a Style, which leaves the label with its
        /// default look.
        /// </summary>
        private Style FindStyle(string key)
        {
            if (Resources != null && Resources.TryGetValue(key, out var value))
                return value as Style;

            if (Application.Current?.Resources != null && Application.Current.Resources.TryGetValue(key, out value))
                return value as Style;

            return null;
        }
    }
}
