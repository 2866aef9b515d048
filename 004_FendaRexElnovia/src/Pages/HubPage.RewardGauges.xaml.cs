/*
 * Code-behind for a hub page that shows reward progress as radial gauge charts and passes user
 * actions to a HubPageViewModel it creates itself. The button and list handlers await view-model
 * methods that refresh rewards, open the awards page or open a single reward. Four
 * BindingContextChanged handlers copy sizes, label size and entries from the view model onto their
 * chart views. Every handler catches exceptions and writes only the message to debug output, so a
 * failure leaves the page as it was.
 */
using ImageCircle.Forms.Plugin.Abstractions;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using FreshMvvm;
using System.Diagnostics;
using Microcharts;
using Microcharts.Forms;
using SkiaSharp;
using static FendaRex.Elnovia.Helpers.CommonConstants;
using Plugin.Multilingual;
using FendaRex.Elnovia.Models.ApiModels;
using FendaRex.Elnovia.Services.ApiServices;
using FendaRex.Elnovia.Helpers;
using CarouselView.FormsPlugin.Abstractions;
using System.Collections.Generic;
using System.Linq;
using FendaRex.Elnovia.CommonControllers;
using FendaRex.Elnovia.PopupPages;
using System.Resources;
using System;
using FendaRex.Elnovia.Converters;

namespace FendaRex.Elnovia.Pages
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class HubPage : ContentPage
    {
        /// <summary>
        /// Set once in the constructor and read by every handler; it stays null if
        /// InitializeComponent throws, so each later handler then fails inside its own try and only
        /// logs.
        /// </summary>
        private HubPageViewModel vm;
        public HubPage()
        {
            try
            {
                InitializeComponent();
                // The view model receives the page itself and is built after InitializeComponent,
                // so the page's XAML elements already exist when it starts.
                vm = new HubPageViewModel(this);
            }
            catch (Exception ex)
            {
                Debug.WriteLine(ex.Message);
            }

        }

        /// <summary>
        /// This is an async void event handler, so the try/catch is what stops a failed fetch from
        /// escaping as an unhandled exception.
        /// </summary>
        public async void RefreshButtonClicked(object sender, EventArgs e)
        {
            try
            {
                await vm.FetchRewardsForView();
            }
            catch (Exception ex)
            {
                Debug.WriteLine(ex.Message);
            }

        }

        public async void MyAwardsListComponentTapped(object sender, EventArgs e)
        {
            try
            {
                await vm.MyAwardsPageRedirect();
            }
            catch (Exception ex)
            {
                Debug.WriteLine(ex.Message);
            }

        }

        private void ChartView_BindingContextChanged_2(object sender, EventArgs e)
        {
            try
            {
                var chartView = sender as ChartView;
                var chart = chartView.Chart as RadialGaugeChart;

                // The size comes from the view model's monthly values as they are when the binding
                // context changes; later changes in the view model are not copied here.
                chartView.HeightRequest = vm.MonthlyChartHeight;
                chartView.WidthRequest = vm.MonthlyChartWidth;
                chartView.Margin = 16;
                // The label size is the view-model value tripled, so 12 becomes 36.
                chart.LabelTextSize = vm.MonthlyChartLabelTextSize * 3;
                chart.Entries = vm.MonthlyChartValue;
                // Eight hex zeros parse to an ARGB color with zero alpha, which makes the gauge
                // background fully transparent.
                chart.BackgroundColor = SKColor.Parse("#00000000");
            }
            catch (Exception ex)
            {
                Debug.WriteLine(ex.Message);
            }
        }

        private void ChartView_BindingContextChanged(object sender, EventArgs e)
        {
            try
            {
                var chartView = sender as ChartView;
                var chart = chartView.Chart as RadialGaugeChart;

                chartView.HeightRequest = vm.YearlyChartHeight;
                chartView.WidthRequest = vm.YearlyChartWidth;
                chartView.Margin = 16;
                chart.LabelTextSize = vm.YearlyChartLabelTextSize * 3;
                // These are the same steps as for the monthly gauge, fed from the yearly values.
                chart.Entries = vm.YearlyChartValue;
                chart.BackgroundColor = SKColor.Parse("#00000000");
            }
            catch (Exception ex)
            {
                Debug.WriteLine(ex.Message);
            }
        }

        private void ChartView_BindingContextChanged_3(object sender, EventArgs e)
        {
            try
            {
                var chartView = sender as ChartView;
                var chart = chartView.Chart as RadialGaugeChart;
                // Unlike the monthly and yearly gauges, this chart is changed only when entries
                // exist; with null or empty data it keeps its earlier size, label size and
                // entries.
                if (vm.MQMonthlyChartValue != null && vm.MQMonthlyChartValue.Any())
                {
                    chartView.HeightRequest = vm.MQMonthlyChartHeight;
                    chartView.WidthRequest = vm.MQMonthlyChartWidth;
                    chartView.Margin = 16;
                    chart.LabelTextSize = vm.MQMonthlyChartLabelTextSize * 3;
                    chart.Entries = vm.MQMonthlyChartValue;
                    chart.BackgroundColor = SKColor.Parse("#00000000");
                }
            }
            catch (Exception ex)
            {
                Debug.WriteLine(ex.Message);
            }
        }

        private void ChartView_BindingContextChanged_1(object sender, EventArgs e)
        {
            try
            {
                var chartView = sender as ChartView;
                var chart = chartView.Chart as RadialGaugeChart;
                // The GQ series uses the same guard as the MQ series above.
                if (vm.GQMonthlyChartValue != null && vm.GQMonthlyChartValue.Any())
                {
                    chartView.HeightRequest = vm.GQMonthlyChartHeight;
                    chartView.WidthRequest = vm.GQMonthlyChartWidth;
                    chartView.Margin = 16;
                    chart.LabelTextSize = vm.GQMonthlyChartLabelTextSize * 3;
                    chart.Entries = vm.GQMonthlyChartValue;
                    chart.BackgroundColor = SKColor.Parse("#00000000");
                }
            }
            catch (Exception ex)
            {
                Debug.WriteLine(ex.Message);
            }
        }

        /// <summary>
        /// GoalQuestList_ItemSelected method is to redirect to Each GoalQuest targetlevel Each Components
        /// </summary>
        public async void GoalQuestList_ItemSelected(object sender, SelectedItemChangedEventArgs e)
        {
            try
            {
                // The cast requires ItemsSource to be a List<RewardViewModel>; any other
                // collection type throws and is logged.
                var x = (List<RewardViewModel>)(sender as ListView).ItemsSource;
                // Finds the first item whose TargetLevel equals that of the selected item, so when
                // two items share a level the earlier index is used. A cleared selection gives a
                // null SelectedItem, which throws here and is logged.
                var index = x.FindIndex(p=>p.TargetLevel== (e.SelectedItem as RewardViewModel).TargetLevel);
                // The view model receives the item's position in the list, not the item itself.
                await vm.RewardSingleRedirect(index, RewardViewModel.actionEnum.AccessView);
            }
            catch (Exception ex)
            {
                Debug.WriteLine(ex.Message);
            }
        }

        /// <summary>
        /// It is used to round off to the first decimal 
        /// </summary>
        public double RoundOffFirstDecimal(double value)
        {
            try
            {

                // Scales a fraction to a percentage before rounding to one decimal, so 0.4567
                // becomes 45.67 and then 45.7.
                value = value * 100;
                value = System.Math.Round(value, 1);
                return value;
            }
            catch (Exception ex)
            {

                Debug.WriteLine(ex.Message);
            }
            return 0;
        }
    }
}
