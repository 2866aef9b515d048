using System;
using FendaRex.Elnovia.Converters;
#if FOREIGN // ForwardUI popups of another app: out of the build
using FendaRex.Elnovia.PopupModel;
using FendaRex.Elnovia.PopUps;
#endif
using Rg.Plugins.Popup.Extensions;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace FendaRex.Elnovia.Pages
{
	public partial class PointsHistoryPage : ContentPage
	{
        StackLayout PointHeaderLayout;
        Label TotalPointsLabel;
        Label TotalPointsValueLabel;
        StackLayout PointDetailsLayout;
        Label TotalPointsDtlLabel;
        Label TotalPointsDtlValueLabel;
        Label TodayPointsLabel;
        Label ThisweekPointsLabel;
        Label ThisMonthPointsLabel;
        Label TodayPointsValueLabel;
        Label ThisweekPointsValueLabel;
        Label ThisMonthPointsValueLabel;
        ListView PointDetailsList;
        Grid indicatorLayout;
        ActivityIndicator indicator;
        Label norecordid;

        /// <summary>
        /// Builds the whole page in code. The indicator grid gets no row, so it sits in row 0 over
        /// the header.
        /// </summary>
        void InitializeComponent()
        {
            Title = "Points History";

            var filterItem = new ToolbarItem { Icon = "icon_filters.png" };
            filterItem.Activated += ToolbarItem_Activated;
            ToolbarItems.Add(filterItem);

            Resources.Add("booleanInverter", new BooleanToInverseBooleanConverter());
            Resources.Add("ValueToVisibilityConverter", new ValueToVisibilityConverter());

            var rootGrid = new Grid
            {
                Margin = new Thickness(0, 0, 0, 0),
                Padding = new Thickness(0, 0, 0, 0),
                RowSpacing = 0,
                BackgroundColor = Color.Transparent
            };
            rootGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
            rootGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });

            var headerStack = new StackLayout
            {
                Margin = new Thickness(0, 0, 0, 0),
                Padding = new Thickness(0, 0, 0, 0),
                Spacing = 0,
                HorizontalOptions = LayoutOptions.Fill
            };
            Grid.SetRow(headerStack, 0);

            PointHeaderLayout = new StackLayout
            {
                Orientation = StackOrientation.Horizontal,
                Margin = new Thickness(0, 0, 0, 0),
                Padding = new Thickness(10, 10, 10, 10),
                HeightRequest = 50,
                VerticalOptions = LayoutOptions.Center,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                BackgroundColor = (Color)Application.Current.Resources["sectionDivider"],
                IsVisible = false
            };
            var headerTap = new TapGestureRecognizer();
            headerTap.Tapped += PointHeaderLayout_Tapped;
            PointHeaderLayout.GestureRecognizers.Add(headerTap);

            TotalPointsLabel = new Label
            {
                Text = "Total Points",
                Style = (Style)Application.Current.Resources["promptLabelStyle"],
                HorizontalOptions = LayoutOptions.StartAndExpand,
                VerticalOptions = LayoutOptions.Center
            };
            PointHeaderLayout.Children.Add(TotalPointsLabel);

            TotalPointsValueLabel = new Label
            {
                Text = "0",
                Style = (Style)Application.Current.Resources["sectionSubTitleLabelStyle"],
                HorizontalOptions = LayoutOptions.End,
                VerticalOptions = LayoutOptions.Center
            };
            PointHeaderLayout.Children.Add(TotalPointsValueLabel);
            headerStack.Children.Add(PointHeaderLayout);

            PointDetailsLayout = new StackLayout
            {
                Margin = new Thickness(0, 0, 0, 0),
                Padding = new Thickness(10, 10, 10, 10),
                BackgroundColor = (Color)Application.Current.Resources["sectionDivider"]
            };
            var detailsTap = new TapGestureRecognizer();
            detailsTap.Tapped += PointHeaderLayout_Tapped;
            PointDetailsLayout.GestureRecognizers.Add(detailsTap);

            TotalPointsDtlLabel = new Label
            {
                Text = "Total Points",
                Style = (Style)Application.Current.Resources["promptLabelStyle"],
                HorizontalOptions = LayoutOptions.Center,
                VerticalOptions = LayoutOptions.Start
            };
            PointDetailsLayout.Children.Add(TotalPointsDtlLabel);

            TotalPointsDtlValueLabel = new Label
            {
                Text = "0",
                Style = (Style)Application.Current.Resources["sectionTitleLabelStyle"],
                HorizontalOptions = LayoutOptions.Center,
                HorizontalTextAlignment = TextAlignment.End,
                VerticalOptions = LayoutOptions.Center
            };
            PointDetailsLayout.Children.Add(TotalPointsDtlValueLabel);

            var periodGrid = new Grid();
            periodGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(33, GridUnitType.Star) });
            periodGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(34, GridUnitType.Star) });
            periodGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(33, GridUnitType.Star) });
            periodGrid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(50) });
            periodGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });

            TodayPointsLabel = new Label
            {
                Text = "Today",
                HorizontalOptions = LayoutOptions.Center,
                VerticalOptions = LayoutOptions.Center,
                Style = (Style)Application.Current.Resources["promptLabelStyle"]
            };
            periodGrid.Children.Add(TodayPointsLabel, 0, 0);

            ThisweekPointsLabel = new Label
            {
                Text = "This week",
                HorizontalOptions = LayoutOptions.Center,
                VerticalOptions = LayoutOptions.Center,
                Style = (Style)Application.Current.Resources["promptLabelStyle"]
            };
            periodGrid.Children.Add(ThisweekPointsLabel, 1, 0);

            ThisMonthPointsLabel = new Label
            {
                Text = "This month",
                HorizontalOptions = LayoutOptions.Center,
                VerticalOptions = LayoutOptions.Center,
                Style = (Style)Application.Current.Resources["promptLabelStyle"]
            };
            periodGrid.Children.Add(ThisMonthPointsLabel, 2, 0);

            TodayPointsValueLabel = new Label
            {
                Text = "0",
                Style = (Style)Application.Current.Resources["labelBoldText"],
                HorizontalOptions = LayoutOptions.Center,
                VerticalOptions = LayoutOptions.Center
            };
            var todayFrame = new Frame
            {
                HeightRequest = 70,
                WidthRequest = 70,
                CornerRadius = 35,
                HorizontalOptions = LayoutOptions.Center,
                VerticalOptions = LayoutOptions.Center,
                Margin = new Thickness(0),
                Padding = new Thickness(0),
                BackgroundColor = (Color)Application.Current.Resources["greenBackground"],
                Content = TodayPointsValueLabel
            };
            periodGrid.Children.Add(todayFrame, 0, 1);

            ThisweekPointsValueLabel = new Label
            {
                Text = "0",
                Style = (Style)Application.Current.Resources["labelBoldText"],
                HorizontalOptions = LayoutOptions.Center,
                VerticalOptions = LayoutOptions.Center
            };
            var weekFrame = new Frame
            {
                HeightRequest = 70,
                WidthRequest = 70,
                CornerRadius = 35,
                HorizontalOptions = LayoutOptions.Center,
                VerticalOptions = LayoutOptions.Center,
                Margin = new Thickness(0),
                Padding = new Thickness(0),
                BackgroundColor = (Color)Application.Current.Resources["blueColor"],
                Content = ThisweekPointsValueLabel
            };
            periodGrid.Children.Add(weekFrame, 1, 1);

            ThisMonthPointsValueLabel = new Label
            {
                Text = "0",
                Style = (Style)Application.Current.Resources["labelBoldText"],
                TextColor = Color.Black,
                HorizontalOptions = LayoutOptions.Center,
                VerticalOptions = LayoutOptions.Center
            };
            var monthFrame = new Frame
            {
                HeightRequest = 70,
                WidthRequest = 70,
                CornerRadius = 35,
                HorizontalOptions = LayoutOptions.Center,
                VerticalOptions = LayoutOptions.Center,
                Margin = new Thickness(0),
                Padding = new Thickness(0),
                BackgroundColor = Color.White,
                Content = ThisMonthPointsValueLabel
            };
            periodGrid.Children.Add(monthFrame, 2, 1);

            PointDetailsLayout.Children.Add(periodGrid);
            headerStack.Children.Add(PointDetailsLayout);
            rootGrid.Children.Add(headerStack);

            PointDetailsList = new ListView
            {
                HasUnevenRows = true,
                Margin = new Thickness(0, 0, 0, 0),
                SeparatorVisibility = SeparatorVisibility.None,
                SelectionMode = ListViewSelectionMode.None,
                IsGroupingEnabled = true,
                GroupHeaderTemplate = new DataTemplate(CreatePointsHistoryCell),
                ItemTemplate = new DataTemplate(new PointsHistoryItemTemplate().LoadDataTemplate)
            };
            PointDetailsList.SetBinding(ListView.ItemsSourceProperty, "groupedEarnedHistory");
            Grid.SetRow(PointDetailsList, 1);
            rootGrid.Children.Add(PointDetailsList);

            norecordid = new Label { Text = "No Record Found", IsVisible = false, HorizontalOptions = LayoutOptions.Center };
            Grid.SetRow(norecordid, 1);
            rootGrid.Children.Add(norecordid);

            indicatorLayout = new Grid
            {
                IsVisible = false,
                BackgroundColor = Color.Transparent
            };
            indicator = new ActivityIndicator
            {
                VerticalOptions = LayoutOptions.Center,
                HorizontalOptions = LayoutOptions.Center,
                IsVisible = false
            };
            indicatorLayout.Children.Add(indicator);
            rootGrid.Children.Add(indicatorLayout);

            Content = rootGrid;
        }
#if FOREIGN // ForwardUI popups of another app: out of the build
        LocationsViewModel viewModel;

        /// <summary>
        /// Both the collapsed header and the details panel route taps here.
        /// </summary>
        void PointHeaderLayout_Tapped(object sender, EventArgs e)
        {
            ShowPopup();
        }

        void FilterLocationsPopup()
        {
            var newViewModel = new ForwardPopUps("Points History");
            // Only Android is singled out; every other platform uses the iOS offset.
            if (Device.RuntimePlatform == Device.Android)
            {
                newViewModel.XPostion = 1;
                // The resource is turned to text and parsed, so any numeric resource type works,
                // but a missing key or non-numeric value throws, and parsing follows the current
                // culture.
                newViewModel.YPostion = Double.Parse(Convert.ToString(Application.Current.Resources["SpecificDropdownYPositionPointsAndroid"]));
                newViewModel.BackGround = ForwardUI.PopUps.Enums.Position.TopRight;
            }
            else
            {
                newViewModel.XPostion = 1;
                newViewModel.YPostion = Double.Parse(Convert.ToString(Application.Current.Resources["SpecificDropdownYPositionPointsIOS"]));
                newViewModel.BackGround = ForwardUI.PopUps.Enums.Position.TopRight;
            }
            newViewModel.IdName = nameof(PointsHistoryPage);
            newViewModel.PopulateData(viewModel.CreateFilters());
            // The push is not awaited, so this returns before the popup appears.
            this.Navigation.PushPopupAsync(new PopUpDisplayer() { BindingContext = newViewModel});
        }

       
        void ToolbarItem_Activated(object sender,EventArgs e)
        {
            FilterLocationsPopup();
        }
#endif


    }
}
