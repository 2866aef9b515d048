/*
 * Shows a Xamarin.Forms report page with two Microcharts bar charts and a pair of date pickers.
 * Each time the page appears, ShowBarchart builds two fixed sample rows per chart, turns each row
 * into a ChartEntry and assigns the entries to chartView and chartView1. Picking a start date
 * enables the end picker and limits the end date to at most six days after the start and no later
 * than now. The back button opens App.Current.HomePage instead of the default back navigation.
 */
using System;
using System.Collections.Generic;
using FendaRex.Elnovia.Models;
using Microcharts;
using SkiaSharp;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace FendaRex.Elnovia.Pages
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ReportPage : ContentPage
    {
        public ReportPage()
        {
            InitializeComponent();
            // The start date can only be picked from one year ago up to the current moment.
            FromDatePicker.MinimumDate = DateTime.Now.AddYears(-1);
            FromDatePicker.MaximumDate = DateTime.Now;
        }
        protected override bool OnBackButtonPressed()
        {
            App.Current.HomePage();
            // Returning true marks the back press as handled, so the default page pop does not
            // also run.
            return true;
        }
        protected override void OnAppearing()
        {
            base.OnAppearing();
            // Both charts are rebuilt on every appearance, not only once after construction.
            ShowBarchart();
        }
        public void ShowBarchart()
        {
            List<SalesReportModel> items = new List<SalesReportModel>();

            SalesReportModel itm = new SalesReportModel();
            itm.veryActiveUserSalesCount = 25;
            itm.activeUserSalesCount = 20;
            itm.moderateActiveUserSalesCount = 30;
            itm.notActiveUserSalesCount = 10;
            itm.othersSalesCount = 23;
            itm.xAxisDisplayText = "Jan 14";

            SalesReportModel item = new SalesReportModel();
            item.veryActiveUserSalesCount = 250;
            item.activeUserSalesCount = 200;
            item.moderateActiveUserSalesCount = 300;
            item.notActiveUserSalesCount = 100;
            item.othersSalesCount = 230;
            item.xAxisDisplayText = "Jan 24";



            items.Add(itm);
            items.Add(item);

            // The array has exactly two slots, matching the two rows added above; a third row
            // would throw IndexOutOfRangeException at entries[i].
            var entries = new ChartEntry[2];

            int i = 0;
            foreach (SalesReportModel row in items)
            {
                // The bar height is the sum of the five category counts, e.g. the first row gives
                // 25+20+30+10+23 = 108 and the second gives 1080.
                row.TotalSalesCount = row.veryActiveUserSalesCount + row.activeUserSalesCount + row.moderateActiveUserSalesCount + row.notActiveUserSalesCount + row.othersSalesCount;
                var entry = new ChartEntry((float)row.TotalSalesCount)
                {
                    Label = row.xAxisDisplayText,
                    ValueLabel = row.TotalSalesCount.ToString(),
                    Color = SKColor.Parse("#87ceeb"),
                };
                entries[i] = entry;
                i++;
            }
            chartView.Chart = new BarChart { Entries = entries };

            // A new two-slot array for the points chart, with the same limit of two rows.
            entries = new ChartEntry[2];
            List<TotalPointsAwardedReport> itemss = new List<TotalPointsAwardedReport>();

            TotalPointsAwardedReport objPoints = new TotalPointsAwardedReport();
            objPoints.totalIssuedPoints = 16;
            objPoints.xAxisDisplayText = "20";

            TotalPointsAwardedReport objitem = new TotalPointsAwardedReport();
            objitem.totalIssuedPoints = 25;
            objitem.xAxisDisplayText = "60";



            itemss.Add(objPoints);
            itemss.Add(objitem);


            i = 0;
            foreach (TotalPointsAwardedReport row in itemss)
            {
                var entry = new ChartEntry((float)row.totalIssuedPoints)
                {
                    Label = row.xAxisDisplayText,
                    ValueLabel = row.totalIssuedPoints.ToString(),
                    Color = SKColor.Parse("#87ceeb"),
                };
                entries[i] = entry;
                i++;
            }
            chartView1.Chart = new BarChart { Entries = entries };
        }
        private void FromDatePicker_DateSelected(object sender, DateChangedEventArgs e)
        {
            ToDatePicker.IsEnabled = true;
           
            ToDatePicker.MinimumDate = DateTime.Now.AddYears(-1);
            ToDatePicker.MaximumDate = DateTime.Now;

            // The end date can never precede the chosen start date.
            ToDatePicker.MinimumDate = e.NewDate;
            DateTime dateTime = e.NewDate.AddDays(6);
            // Example: a start ten days ago gives a maximum four days ago, while a start three
            // days ago would give a maximum three days ahead, so the maximum is clamped to now.
            if (dateTime>DateTime.Now)
            {
                ToDatePicker.MaximumDate = DateTime.Now;
                ToDatePicker.MinimumDate = e.NewDate;
            }
            else
            {
                ToDatePicker.MinimumDate = e.NewDate;
                ToDatePicker.MaximumDate = dateTime;
            }
        }
    }
}
