/*
 * Draws a performance line chart for the hub page whenever its binding context changes. When the
 * context is cleared, any open modal is closed without animation; otherwise a new straight-line
 * chart is built from the page model's performance entries and placed in the chart view. Any
 * exception is logged as a crash rather than rethrown.
 */
using System;
using System.Collections.Generic;
using FendaRex.Elnovia.Constants;
using FendaRex.Elnovia.Helpers;
using FendaRex.Elnovia.Models.HubMatch;
using FendaRex.Elnovia.ViewModels;
using FreshMvvm;
using Microcharts;
using SkiaSharp;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace FendaRex.Elnovia.Pages
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class HubPage : ContentPage
    {
        public HubPage()
        {
            InitializeComponent();
        }

        #region Private Variables

        private HubPageModel hubPageModel;
        private LineChart lineChart;

        private IList<ChartEntry> perfEntries = new List<ChartEntry> { };

        #endregion


        #region Utility

        void ChartView_BindingContextChanged(object sender, EventArgs e)
        {
            try
            {

                if (BindingContext == null)
                {
                    // A null context with no modal open does nothing.
                    if (Navigation.ModalStack.Count > 0)
                        Navigation.PopModalAsync(false);
                }
                else
                {
                    adjustChart();
                }
            }
            catch (Exception ex)
            {
                Utils.LogCrash(Crashes.Crash_HubMatch_BindingChanged, ex);
            }
        }


        void adjustChart()
        {
            lineChart = new LineChart();
            // The cast throws if the context is not a HubPageModel, and the handler's catch logs
            // it.
            hubPageModel = (HubPageModel)BindingContext;

            perfEntries = hubPageModel.ChartData.PerfEntries;

            lineChart.LineMode = LineMode.Straight;
            lineChart.LineSize = 2;

            lineChart.PointMode = PointMode.Circle;
            lineChart.PointSize = 5;

            lineChart.EntryLabelTextSize = 14;
            lineChart.ValueLabelTextSize = 12;


            // A fixed 0–100 scale means an entry of 50 always sits at mid-height, whatever the
            // other values are.
            lineChart.MinValue = 0;
            lineChart.MaxValue = 100;

            lineChart.BackgroundColor = SKColor.Parse("#fff");

            lineChart.LabelOrientation = Orientation.Horizontal;
            lineChart.ValueLabelOrientation = Orientation.Horizontal;
            // The chart uses the model's own entries list, not a copy.
            lineChart.Entries = perfEntries;

            performanceChartView.Chart = lineChart;
        }

        #endregion
    }
}
