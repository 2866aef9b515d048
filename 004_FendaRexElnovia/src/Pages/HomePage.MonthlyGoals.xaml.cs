/*
 * Runs the home page's goal dashboard. It checks connectivity before reloading data, and when a
 * list row is tapped it copies one profile's targets and progress into labels. It also draws
 * two-slice Microcharts donuts: the first slice is a percentage in the Settings.Hex color and the
 * second is the rest of 100. Selecting a goal-quest row stores its hierarchy id in Settings and
 * reloads the calendar, and the IsScanning flag gates refresh and both selection handlers. The
 * goal-quest card is built in code as a ViewCell whose list and infographic share one grid cell,
 * and the back button opens an exit prompt instead of leaving the page.
 */
using System;
using FendaRex.Elnovia.Models;
using Xamarin.Forms;
using System.ComponentModel;
using System.Diagnostics;
using FendaRex.Elnovia.Services;
using FendaRex.Elnovia.Helpers;
using System.Net.Http;

using Acr.UserDialogs;

using Plugin.LatestVersion;
using Plugin.LatestVersion.Abstractions;
using Microcharts;
using Rg.Plugins.Popup.Extensions;
using SkiaSharp;

namespace FendaRex.Elnovia.Pages
{
    public partial class HomePage : ContentPage, INotifyPropertyChanged

    {
        HttpClient client;
        RestService restService;

        /// <summary>
        /// InitializeComponent creates the named controls such as GoalQuestList and the chart
        /// views, and every handler below reads or writes them, so it must run before any of them
        /// fire.
        /// </summary>
        public HomePage()
		{
            InitializeComponent();
        }


        private async void CheckInternetConnection()
        {
            // Only a reachable network leads to a reload. Otherwise a toast is shown, false and
            // true are passed to HandleScanning and HandleError, and the method returns without
            // touching the data.
            if (FendaRex.Elnovia.Helpers.Services.InternetConnection.IsConnected())
            {

                SetSupportContactData();
                // DisplayJsonAsync is awaited so the selection is cleared only after the reload
                // finishes. Clearing it lets the same row be chosen again, because ItemSelected is
                // raised only when the selection changes.
                await DisplayJsonAsync();

                GoalQuestList.SelectedItem = null;



            }
            else
            {
                var toast = UserDialogs.Instance.Toast("Please connect to the internet and try again");

                HandleScanning(false);
                HandleError(true);

                return;
            }
        }



        /// <summary>
        /// Returning true marks the back press as handled, so the platform does not pop the page.
        /// ExitApps is not awaited, so its prompt appears after this method has already returned.
        /// </summary>
        protected override bool OnBackButtonPressed()
        {
        ExitApps();

        return true;

        }

        public async void ExitApps()
        {
            // DisplayAlert resolves to true for Yes and false for No, and No leaves the app
            // running with nothing changed.
            bool answer = await DisplayAlert("Login", "Are you sure you want to exit?", "Yes", "No");

            if (answer == true)
            {
                // Killing the current process ends the app at once, without the normal page
                // lifecycle.
                Process.GetCurrentProcess().Kill();
                Process.GetCurrentProcess().Close();
                Process.GetCurrentProcess().Dispose();

                return;
            }


        }

        private async void MonthlyGoalHeaderLabel_Clicked(object sender, EventArgs e)
        {
            // IsGQOpen records which state the header is in, and each tap flips it along with the
            // icon image and the RewardQuestButton.
            if (IsGQOpen)
            {
                GoalQuestLabel.Image = "expand.png";

                IsGQOpen = false;
                // Opacity 0 only hides the button visually, and a transparent Xamarin.Forms
                // element can still receive taps, so IsEnabled is switched together with it.
                RewardQuestButton.Opacity = 0;
                RewardQuestButton.IsEnabled = false;

            }
            else
            {
                GoalQuestLabel.Image = "minimize.png";

                IsGQOpen = true;
                RewardQuestButton.Opacity = 1;
                RewardQuestButton.IsEnabled = true;
            }

        }

        async void Refresh_Clicked(System.Object sender, System.EventArgs e)
        {
            // A refresh is ignored while IsScanning is set. CheckInternetConnection is async void,
            // so this handler returns before the reload completes.
            if (!IsScanning)
            {
                CheckInternetConnection();
            }
        }

        private async void EntryButton_Clicked(System.Object sender, System.EventArgs e)
        {
            // A fresh SalesPopup is created on each tap and shown through the Rg.Plugins.Popup
            // navigation extension.
            var AddSale = new SalesPopup();

            await Navigation.PushPopupAsync(AddSale);
        }

        /// <summary>
        /// Copies the chosen MultiLevelHierarchy into the dashboard. IsRewardVisible picks between
        /// the rewards view and the infographic, and only the infographic case relabels the metrics
        /// with the profile's MultiLevel text. Both cases then write each target and qualifier
        /// value to its entry and its progress label.
        /// </summary>
        async void ProfileList_ItemSelected(System.Object sender, Xamarin.Forms.SelectedItemChangedEventArgs e)
        {
            if (!IsScanning)
            {
                var profile = e.SelectedItem as MultiLevelHierarchy;

                if (profile.IsRewardVisible)
                {
                    IsRewardsVisible = true;
                    IsInfographicVisible = false;
                }
                else
                {
                    IsRewardsVisible = false;
                    IsInfographicVisible = true;


                    if (profile.MultiLevel.ToString() == "Personal")
                    {
                        IGLabel.Text = "Team Performance";

                    }
                    else
                    {
                        IGLabel.Text = "Individual Performance";
                    }


                    // Each caption is the MultiLevel text plus a metric word, so a MultiLevel of
                    // Personal gives Personal Sales, Personal Units, Personal Surveys and Personal
                    // SPT.
                    TargetSalesType.Text = profile.MultiLevel + " Sales";
                    TargetUnitsType.Text = profile.MultiLevel + " Units";
                    TargetSurveyType.Text = profile.MultiLevel + " Surveys";

                    QUSalesType.Text = profile.MultiLevel + " Sales";
                    QUUnitsType.Text = profile.MultiLevel + " Units";
                    QUSurveyType.Text = profile.MultiLevel + " Surveys";
                    QUSptType.Text = profile.MultiLevel + " SPT";

                    MaximizerSalesType.Text = profile.MultiLevel + " Sales";
                    MaximizerUnitsType.Text = profile.MultiLevel + " Units";
                    MaximizerSurveyType.Text = profile.MultiLevel + " Surveys";
                    MaximizerSptType.Text = profile.MultiLevel + " SPT";

                }

                TargetSales.Text = profile.TargetSales.ToString();
                TS = profile.TargetSales;
                // The #,##0.00 pattern groups thousands and keeps two decimals. Under a culture
                // with comma grouping and a dot decimal, a TargetSales of 12500 renders as
                // ₱12,500.00.
                TSLabel.Text = "₱" + TS.ToString("#,##0.00") + " / ₱" + profile.TargetSales.ToString("#,##0.00");


                // When Settings.IsDEmployee is exactly 1 the QU and Maximizer entries are hidden,
                // and any other value shows them. Their text is still filled in below either way.
                if(Settings.IsDEmployee == 1)
                {
                    QUSales.IsVisible = false;
                    QUUnits.IsVisible = false;
                    QUSPT.IsVisible = false;
                    MaximizerSales.IsVisible = false;
                    MaximizerUnits.IsVisible = false;
                    MaximizerSpt.IsVisible = false;
                }
                else
                {
                    QUSales.IsVisible = true;
                    QUUnits.IsVisible = true;
                    QUSPT.IsVisible = true;
                    MaximizerSales.IsVisible = true;
                    MaximizerUnits.IsVisible = true;
                    MaximizerSpt.IsVisible = true;
                }


                QUSales.Text = profile.QUSales.ToString();
                MaximizerSales.Text = profile.MaximizerSales.ToString();
                QU = profile.QUSales;
                QUSalesLabel.Text = "₱" + QU.ToString("#,##0.00") + " / ₱" + profile.QUSales.ToString("#,##0.00");


                TargetUnits.Text = profile.TargetUnits.ToString();
                TU = profile.TargetUnits;
                // #,##0 drops the decimals and groups thousands, so a count of 1530 shows as
                // 1,530.
                TUnitsLabel.Text = TU.ToString("#,##0") + " / " + profile.TargetUnits.ToString("#,##0");

                QUUnits.Text = profile.QUUnits.ToString();
                MaximizerUnits.Text = profile.MaximizerUnits.ToString();
                QUU = profile.QUUnits;
                QUUnitsLabel.Text = QUU.ToString("#,##0") + " / " + profile.QUUnits.ToString("#,##0");

                TargetSurvey.Text = profile.TargetSurvey.ToString();
                TSU = profile.TargetSurvey;
                TSUnitsLabel.Text = TSU.ToString("#,##0") + " / " + profile.TargetSurvey.ToString("#,##0");

                // For Personal the qualifier survey is all-or-nothing: QUSurveyUnits is compared
                // with a quarter of TargetSales. With TargetSales 1000 the threshold is 250, so
                // 240 gives 0, 250 or more gives 100, and the label reads against a fixed 100.
                if(profile.MultiLevel == "Personal")
                {
                    int qus;

                    if (profile.QUSurveyUnits < (profile.TargetSales * .25))
                    {
                        qus = 0;
                    }
                    else
                    {
                        qus = 100;
                    }

                    QUSurvey.Text = qus.ToString();
                    MaximizerSurvey.Text = qus.ToString();
                    QUSU = qus;
                    QUSUnitsLabel.Text = QUSU.ToString("#,##0") + " / 100";
                }
                else
                {
                    // Other levels take the survey values straight from the profile, and the label
                    // shows QUSurveyUnits against QUSurvey.
                    QUSurvey.Text = profile.QUSurvey.ToString();
                    MaximizerSurvey.Text = profile.MaximizerSurvey.ToString();
                    QUSU = profile.QUSurveyUnits;
                    QUSUnitsLabel.Text = QUSU.ToString("#,##0") + " / " + profile.QUSurvey.ToString("#,##0");
                }


                if (Settings.IsDEmployee == 1)
                {
                }
                else
                {
                    QUUnits.Text = profile.QUUnits.ToString();
                    MaximizerUnits.Text = profile.MaximizerUnits.ToString();
                    QUU = profile.QUUnits;
                    QUUnitsLabel.Text = QUU.ToString("#,##0") + " / " + profile.QUUnits.ToString("#,##0");
                }



                TargetSPT.Text = profile.TargetSPT.ToString();
                TSPT = profile.TargetSPT;
                // Here the peso sign is part of the format string itself, so both figures print as
                // ₱ with two decimals, for example ₱1,250.50.
                TSPTLabel.Text = TSPT.ToString("₱#,##0.00") + " / ₱" + profile.TargetSPT.ToString("#,##0.00");

                QUSPT.Text = profile.QUSPT.ToString();
                MaximizerSpt.Text = profile.MaximizerSpt.ToString();
                QUSP = profile.QUSPT;
                QUSPTLabel.Text = QUSP.ToString("₱#,##0.00") + " / ₱" + profile.QUSPT.ToString("#,##0.00");

                // The three page-level donuts are redrawn only when MinGQPercent converts to a
                // non-zero integer. Otherwise they keep whatever chart they last showed.
                if (Convert.ToInt32(profile.MinGQPercent) != 0)
                {

                    // The two slices sum to 100. A SalesPercent of 65 gives a 65 slice in
                    // Settings.Hex and a 35 slice in the fixed remainder color.
                    ChartEntry[] SalesEntries = new ChartEntry[]
                    {
                        new ChartEntry(profile.SalesPercent)
                        {
                            Color = SKColor.Parse(Settings.Hex)
                        },

                        new ChartEntry(100-profile.SalesPercent)
                        {

                            Color = SKColor.Parse("#E4E4E5")
                        }
                    };


                    GQPercentChart.BackgroundColor = Color.Transparent;
                    // TimeSpan(100) is 100 ticks, which is ten microseconds, so the donut
                    // animation finishes almost immediately.
                    GQPercentChart.Chart = new DonutChart { Entries = SalesEntries, BackgroundColor = SKColor.Parse("#FFFFFF"), IsAnimated = true, AnimationDuration = new TimeSpan(100) };

                    // Units and surveys use the same two-slice layout, with UnitPercent and
                    // SurveyPercent in place of SalesPercent.
                    ChartEntry[] UnitEntries = new ChartEntry[]
                    {
                        new ChartEntry(profile.UnitPercent)
                        {
                            Color = SKColor.Parse(Settings.Hex)
                        },

                        new ChartEntry(100-profile.UnitPercent)
                        {

                            Color = SKColor.Parse("#E4E4E5")
                        }
                    };


                    QUUnitPercentChart.BackgroundColor = Color.Transparent;
                    QUUnitPercentChart.Chart = new DonutChart { Entries = UnitEntries, BackgroundColor = SKColor.Parse("#FFFFFF"), IsAnimated = true, AnimationDuration = new TimeSpan(100) };

                    ChartEntry[] SurveyEntries = new ChartEntry[]
                    {
                        new ChartEntry(profile.SurveyPercent)
                        {
                            Color = SKColor.Parse(Settings.Hex)
                        },

                        new ChartEntry(100-profile.SurveyPercent)
                        {

                            Color = SKColor.Parse("#E4E4E5")
                        }
                    };


                    QUSurveyPercentChart.BackgroundColor = Color.Transparent;
                    QUSurveyPercentChart.Chart = new DonutChart { Entries = SurveyEntries, BackgroundColor = SKColor.Parse("#FFFFFF"), IsAnimated = true, AnimationDuration = new TimeSpan(100) };
                }

            }
        }


        /// <summary>
        /// Handles taps in the goal-quest list. A cleared selection, or an item that is not a
        /// DashboardHierarchyParent, arrives as null and is ignored. Re-tapping the hierarchy
        /// already stored in Settings.SelectedHierarchy does nothing.
        /// </summary>
        async void GoalQuestList_ItemSelected(System.Object sender, Xamarin.Forms.SelectedItemChangedEventArgs e)
        {
            if(!IsScanning)
            {
                var hierarchy = e.SelectedItem as DashboardHierarchyParent;

                if (hierarchy == null)
                {
                    return;
                }


                if(Settings.SelectedHierarchy == hierarchy.HierarchyId)
                {

                }
                else
                {
                    // The id is saved before SelectCustomCalendar runs, so any read of
                    // Settings.SelectedHierarchy during that call sees the newly chosen hierarchy.
                    Settings.SelectedHierarchy = hierarchy.HierarchyId;
                    SelectCustomCalendar();
                }




            }
        }

        /// <summary>
        /// Set once when the page instance is created, so it holds the construction time rather
        /// than the moment it is read.
        /// </summary>
        DateTime multiSelectSaleDate = DateTime.Now;

        async void MultiDateTapped(System.Object sender, System.EventArgs e)
        {
        }

        /// <summary>
        /// Draws into the sender's own chart from its DashboardHierarchyParent context.
        /// SalesPercent is shown as a two-slice donut only when isMinimumQualifier is set, and a
        /// context of any other type returns early.
        /// </summary>
        void ChartView_BindingContextChanged(System.Object sender, System.EventArgs e)
        {
            var ChartView = sender as Microcharts.Forms.ChartView;

            var ChartHolder = ChartView.BindingContext as DashboardHierarchyParent;

            if (ChartHolder == null)
            {
                return;
            }

            if (ChartHolder.isMinimumQualifier)
            {
                ChartEntry[] entries = new ChartEntry[]
{
                    new ChartEntry(ChartHolder.SalesPercent)
                    {
                        Color = SKColor.Parse(Settings.Hex)
                    },

                    new ChartEntry(100-ChartHolder.SalesPercent)
                    {

                        Color = SKColor.Parse("#E4E4E5")
                    }
};


                ChartView.BackgroundColor = Color.Transparent;
                ChartView.Chart = new DonutChart { Entries = entries, BackgroundColor = SKColor.Parse("#FFFFFF"), IsAnimated = true, AnimationDuration = new TimeSpan(100) };
            }
            else
            {

            }


        }

        /// <summary>
        /// Unlike the other binding-context handlers, this one reads the sender's context but draws
        /// into the page's GQPercentChart, QUUnitPercentChart and QUSurveyPercentChart. It fills
        /// them from SalesPercent, UnitPercent and SurveyPercent the same way
        /// ProfileList_ItemSelected does.
        /// </summary>
        void ChartView_BindingContextChanged_2(System.Object sender, System.EventArgs e)
        {
            var ChartView = sender as Microcharts.Forms.ChartView;

            var ChartHolder = ChartView.BindingContext as DashboardHierarchyParent;

            if (ChartHolder == null)
            {
                return;
            }

            if (ChartHolder.isMinimumQualifier)
            {
                ChartEntry[] SalesEntries = new ChartEntry[]
{
                    new ChartEntry(ChartHolder.SalesPercent)
                    {
                        Color = SKColor.Parse(Settings.Hex)
                    },

                    new ChartEntry(100-ChartHolder.SalesPercent)
                    {

                        Color = SKColor.Parse("#E4E4E5")
                    }
};


                GQPercentChart.BackgroundColor = Color.Transparent;
                GQPercentChart.Chart = new DonutChart { Entries = SalesEntries, BackgroundColor = SKColor.Parse("#FFFFFF"), IsAnimated = true, AnimationDuration = new TimeSpan(100) };

                ChartEntry[] UnitEntries = new ChartEntry[]
{
                    new ChartEntry(ChartHolder.UnitPercent)
                    {
                        Color = SKColor.Parse(Settings.Hex)
                    },

                    new ChartEntry(100-ChartHolder.UnitPercent)
                    {

                        Color = SKColor.Parse("#E4E4E5")
                    }
};


                QUUnitPercentChart.BackgroundColor = Color.Transparent;
                QUUnitPercentChart.Chart = new DonutChart { Entries = UnitEntries, BackgroundColor = SKColor.Parse("#FFFFFF"), IsAnimated = true, AnimationDuration = new TimeSpan(100) };

                ChartEntry[] SurveyEntries = new ChartEntry[]
{
                    new ChartEntry(ChartHolder.SurveyPercent)
                    {
                        Color = SKColor.Parse(Settings.Hex)
                    },

                    new ChartEntry(100-ChartHolder.SurveyPercent)
                    {

                        Color = SKColor.Parse("#E4E4E5")
                    }
};


                QUSurveyPercentChart.BackgroundColor = Color.Transparent;
                QUSurveyPercentChart.Chart = new DonutChart { Entries = SurveyEntries, BackgroundColor = SKColor.Parse("#FFFFFF"), IsAnimated = true, AnimationDuration = new TimeSpan(100) };
            }
            else
            {

            }


        }

        /// <summary>
        /// Attached to the goal-quest chart in LoadGoalQuestCardTemplate. The chart is rebuilt from
        /// the new context's SalesPercent each time the context changes, which matters when list
        /// cells are reused for other rows, and only for minimum-qualifier items.
        /// </summary>
        void ChartView_BindingContextChanged_1(System.Object sender, System.EventArgs e)
        {
            var ChartView = sender as Microcharts.Forms.ChartView;

            var ChartHolder = ChartView.BindingContext as DashboardHierarchyParent;

            if (ChartHolder == null)
            {
                return;
            }

            if (ChartHolder.isMinimumQualifier)
            {
                ChartEntry[] entries = new ChartEntry[]
                {
                    new ChartEntry(ChartHolder.SalesPercent)
                    {
                        Color = SKColor.Parse(Settings.Hex)
                    },

                    new ChartEntry(100-ChartHolder.SalesPercent)
                    {

                        Color = SKColor.Parse("#E4E4E5")
                    }
                };


                ChartView.BackgroundColor = Color.Transparent;
                ChartView.Chart = new DonutChart { Entries = entries, BackgroundColor = SKColor.Parse("#FFFFFF"), IsAnimated = true, AnimationDuration = new TimeSpan(100) };
            }
            else
            {

            }


        }

        /// <summary>
        /// Ignores the binding context: the slices come from Settings.MaximizerPercentage converted
        /// to int, so a value of 72 yields slices of 72 and 28. It reads the setting afresh on each
        /// context change.
        /// </summary>
        void ChartView_BindingContextChanged_3(System.Object sender, System.EventArgs e)
        {
            var ChartView = sender as Microcharts.Forms.ChartView;

            int number = Convert.ToInt32(Settings.MaximizerPercentage);

            ChartEntry[] entries = new ChartEntry[]
            {
                new ChartEntry(number)
                {
                    Color = SKColor.Parse(Settings.Hex)
                },

                new ChartEntry(100-number)
                {

                    Color = SKColor.Parse("#E4E4E5")
                }
            };


            ChartView.BackgroundColor = Color.Transparent;
            ChartView.Chart = new DonutChart { Entries = entries, BackgroundColor = SKColor.Parse("#FFFFFF"), IsAnimated = true, AnimationDuration = new TimeSpan(100) };

        }

        void MyAwardsListComponentTapped(object sender, EventArgs e)
        {
        }

        /// <summary>
        /// Looks a key up in the page's own Resources first, then in the application's, so a page
        /// entry overrides an application entry with the same key. These lookups play the role of
        /// XAML StaticResource in the code-built template.
        /// </summary>
        object FindStaticResource(string key)
        {
            if (Resources != null && Resources.TryGetValue(key, out object value))
            {
                return value;
            }

            return Application.Current.Resources[key];
        }

        /// <summary>
        /// Builds the goal-quest card as a ViewCell in code. Its rewards list and its infographic
        /// go into the same cell of contentGrid, so they overlap, and the ListViewStatus and
        /// InfoGraphicStatus bindings on the item decide which one is seen.
        /// </summary>
        ViewCell LoadGoalQuestCardTemplate()
        {
            var titleLabel = new Label
            {
                Style = (Style)FindStaticResource("hubComponentTitleLabelStyle"),
                Text = "Goal Quest"
            };

            // Header row of the rewards list
            var rewardsHeaderGrid = new Grid
            {
                VerticalOptions = LayoutOptions.Start,
                BackgroundColor = (Color)FindStaticResource("primaryColor")
            };
            rewardsHeaderGrid.SetBinding(VisualElement.IsVisibleProperty, "ListViewStatus");
            Grid.SetRow(rewardsHeaderGrid, 0);

            // This column's width is bound to isMinimumQualifier through
            // ValueToVisibilityConverter, so the MQ column's size follows the item. The other
            // three columns use star widths of 1, 2 and 1.
            var minimumQualifierColumn = new ColumnDefinition();
            minimumQualifierColumn.SetBinding(ColumnDefinition.WidthProperty, new Binding("isMinimumQualifier", BindingMode.OneWay, (IValueConverter)FindStaticResource("ValueToVisibilityConverter")));

            rewardsHeaderGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(1, GridUnitType.Star) });
            rewardsHeaderGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(2, GridUnitType.Star) });
            rewardsHeaderGrid.ColumnDefinitions.Add(minimumQualifierColumn);
            rewardsHeaderGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(1, GridUnitType.Star) });

            // Local helper that styles and centers a header label and sets its Grid column. The
            // caller still has to add it to the grid.
            Label CreateListHeaderLabel(string text, int column)
            {
                var headerLabel = new Label
                {
                    HorizontalOptions = LayoutOptions.Center,
                    VerticalOptions = LayoutOptions.Center,
                    Style = (Style)FindStaticResource("listHeaderLabelStyle"),
                    Text = text
                };
                Grid.SetColumn(headerLabel, column);
                return headerLabel;
            }

            // Columns 0 to 3 match the four column definitions in order, so the MQ heading sits in
            // the bound-width column.
            rewardsHeaderGrid.Children.Add(CreateListHeaderLabel("Target Level", 0));
            rewardsHeaderGrid.Children.Add(CreateListHeaderLabel("Target", 1));
            rewardsHeaderGrid.Children.Add(CreateListHeaderLabel("MQ", 2));
            rewardsHeaderGrid.Children.Add(CreateListHeaderLabel("Points", 3));

            // RecycleElement reuses row cells and rebinds them as the list scrolls instead of
            // creating one cell per item.
            var goalQuestList = new ListView(ListViewCachingStrategy.RecycleElement)
            {
                Margin = new Thickness(0, 35, 0, 0),
                VerticalOptions = LayoutOptions.StartAndExpand,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                RowHeight = 50,
                SeparatorVisibility = SeparatorVisibility.None
            };
            Grid.SetRow(goalQuestList, 1);
            Grid.SetColumn(goalQuestList, 1);
            // Rows come from RewardsData.Rewards on the card's binding context, so each card lists
            // the rewards of its own item.
            goalQuestList.SetBinding(ListView.ItemsSourceProperty, "RewardsData.Rewards");
            // Selection in this inner list is routed to GoalQuestList_ItemSelected, which acts
            // only on DashboardHierarchyParent items.
            goalQuestList.ItemSelected += GoalQuestList_ItemSelected;
            goalQuestList.SetBinding(VisualElement.IsVisibleProperty, "ListViewStatus");
            goalQuestList.ItemTemplate = new DataTemplate(LoadGoalQuestRowTemplate);

            // Seven rows are defined, but the header and the ScrollView are both placed in row 0.
            // The list's top margin of 35 keeps its rows below the header.
            var rewardsGrid = new Grid();
            Grid.SetColumn(rewardsGrid, 1);
            Grid.SetRow(rewardsGrid, 0);
            rewardsGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
            rewardsGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
            rewardsGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Star });
            rewardsGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
            rewardsGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
            rewardsGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
            rewardsGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Star });

            // A tap anywhere on the rewards grid is sent to MyAwardsListComponentTapped.
            var myAwardsTap = new TapGestureRecognizer();
            myAwardsTap.Tapped += MyAwardsListComponentTapped;
            rewardsGrid.GestureRecognizers.Add(myAwardsTap);

            rewardsGrid.Children.Add(rewardsHeaderGrid);
            rewardsGrid.Children.Add(new ScrollView { Content = goalQuestList });

            // Fixed columns of 20 and 40 flank the star column that holds rewardsGrid, giving the
            // list uneven side gutters.
            var goalQuestGrid = new Grid();
            goalQuestGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(20) });
            goalQuestGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });
            goalQuestGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(40) });
            goalQuestGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
            goalQuestGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
            goalQuestGrid.Children.Add(rewardsGrid);

            // Infographic with the goal and minimum qualifier charts
            var infographicLayout = new StackLayout();
            infographicLayout.SetBinding(VisualElement.IsVisibleProperty, "InfoGraphicStatus");

            infographicLayout.Children.Add(new Label
            {
                Style = (Style)FindStaticResource("hubComponentTitleLabelStyle"),
                Text = "Goal Quest",
                IsVisible = false
            });

            // The goal-quest donut is drawn by ChartView_BindingContextChanged_1 when the cell's
            // context is set. The bold GQPercentShow label added to the same grid cell sits
            // centered over the ring.
            var goalQuestChart = new Microcharts.Forms.ChartView
            {
                HeightRequest = 300,
                Margin = new Thickness(16)
            };
            goalQuestChart.BindingContextChanged += ChartView_BindingContextChanged_1;

            var goalQuestPercentLabel = new Label
            {
                VerticalOptions = LayoutOptions.Center,
                HorizontalOptions = LayoutOptions.Center,
                FontAttributes = FontAttributes.Bold
            };
            goalQuestPercentLabel.SetBinding(Label.TextProperty, "GQPercentShow");

            var goalQuestChartGrid = new Grid();
            goalQuestChartGrid.Children.Add(goalQuestChart);
            goalQuestChartGrid.Children.Add(goalQuestPercentLabel);
            infographicLayout.Children.Add(goalQuestChartGrid);

            var minimumQualifierLabel = new Label
            {
                Style = (Style)FindStaticResource("hubComponentTitleLabelStyle"),
                HorizontalOptions = LayoutOptions.Center,
                Text = "Minimum Qualifier"
            };
            minimumQualifierLabel.SetBinding(VisualElement.IsVisibleProperty, "isMinimumQualifier");
            infographicLayout.Children.Add(minimumQualifierLabel);

            // Both minimum-qualifier elements follow isMinimumQualifier. Inside, the chart grid
            // shows on isMQConfigured and the message grid on the same flag passed through
            // booleanInverter, and both share one cell, so they overlap.
            var minimumQualifierGrid = new Grid();
            minimumQualifierGrid.SetBinding(VisualElement.IsVisibleProperty, "isMinimumQualifier");

            var mqConfiguredGrid = new Grid();
            mqConfiguredGrid.SetBinding(VisualElement.IsVisibleProperty, "isMQConfigured");

            var minimumQualifierChart = new Microcharts.Forms.ChartView
            {
                HeightRequest = 300,
                Margin = new Thickness(16)
            };
            minimumQualifierChart.SetBinding(VisualElement.IsVisibleProperty, "isMQConfigured");
            // Its slices come from Settings.MaximizerPercentage rather than from the item, so
            // every card's MQ chart shows the same value.
            minimumQualifierChart.BindingContextChanged += ChartView_BindingContextChanged_3;
            mqConfiguredGrid.Children.Add(minimumQualifierChart);

            var mqPercentLabel = new Label
            {
                VerticalOptions = LayoutOptions.Center,
                HorizontalOptions = LayoutOptions.Center,
                FontAttributes = FontAttributes.Bold
            };
            mqPercentLabel.SetBinding(VisualElement.IsVisibleProperty, "isMQConfigured");
            // The centered text is MQGoalPercentage formatted with the string stored under the
            // formatPercent resource key.
            mqPercentLabel.SetBinding(Label.TextProperty, new Binding("MQGoalPercentage", stringFormat: (string)FindStaticResource("formatPercent")));
            mqConfiguredGrid.Children.Add(mqPercentLabel);

            minimumQualifierGrid.Children.Add(mqConfiguredGrid);

            var mqNotConfiguredGrid = new Grid();
            mqNotConfiguredGrid.SetBinding(VisualElement.IsVisibleProperty, new Binding("isMQConfigured", converter: (IValueConverter)FindStaticResource("booleanInverter")));
            mqNotConfiguredGrid.Children.Add(new Label
            {
                Text = "MQ Not Configured Yet",
                VerticalOptions = LayoutOptions.Center,
                HorizontalOptions = LayoutOptions.Center,
                FontSize = Device.GetNamedSize(NamedSize.Caption, typeof(Label)),
                FontAttributes = FontAttributes.Bold
            });
            minimumQualifierGrid.Children.Add(mqNotConfiguredGrid);

            infographicLayout.Children.Add(minimumQualifierGrid);

            var contentGrid = new Grid();
            contentGrid.Children.Add(goalQuestGrid);
            contentGrid.Children.Add(infographicLayout);

            var cardLayout = new StackLayout();
            cardLayout.Children.Add(titleLabel);
            cardLayout.Children.Add(contentGrid);

            // The card is a shadowed Frame wrapped in a ContentView with 2 units of padding, and
            // that ContentView becomes the ViewCell's view.
            var cardFrame = new Frame
            {
                HasShadow = true,
                Content = cardLayout
            };

            var cardContainer = new ContentView
            {
                Padding = new Thickness(2),
                Content = cardFrame
            };

            return new ViewCell { View = cardContainer };
        }
    }
}
