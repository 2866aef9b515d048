/*
 * Builds the list-cell template for the hub page's performance infographic: a titled, shadowed
 * frame holding a 300-unit-high chart, wrapped in padding. Chart data reaches the chart through
 * its binding-context handler, and title styles are looked up first in the page's resources, then
 * in the application's.
 */
using System.ComponentModel;
using FendaRex.Elnovia.Models;
using FendaRex.Elnovia.PageModels;
using Microcharts.Forms;
using SkiaSharp;
using Xamarin.Forms;
using Xamarin.Forms.Internals;
using Xamarin.Forms.Xaml;

namespace FendaRex.Elnovia.Pages
{
    public partial class HomePageHub : ContentPage, INotifyPropertyChanged
    {
        private DataTemplate CreatePerformanceInfographicTemplate()
        {
            // The factory runs once per cell, so each cell gets its own chart and its own handler
            // subscription.
            return new DataTemplate(() =>
            {
                var titleLabel = new Label
                {
                    Style = FindResourceStyle("hubComponentTitleLabelStyle"),
                    Text = "My Performance Infographic"
                };

                var radialChart = new ChartView
                {
                    StyleId = "radialChart",
                    HeightRequest = 300d,
                    Margin = new Thickness(16d)
                };
                radialChart.BindingContextChanged += ChartView_BindingContextChanged_2;

                var layout = new StackLayout();
                layout.Children.Add(titleLabel);
                layout.Children.Add(radialChart);

                var frame = new Frame
                {
                    HasShadow = true,
                    Content = layout
                };

                var container = new ContentView
                {
                    Padding = new Thickness(2d),
                    Content = frame
                };

                var cell = new ViewCell
                {
                    View = container
                };

                // Registering the chart in a name scope on the cell lets it be found by the name
                // radialChart from that cell.
                var scope = new NameScope();
                NameScope.SetNameScope(cell, scope);
                ((INameScope)scope).RegisterName("radialChart", radialChart);

                return cell;
            });
        }

        private Style FindResourceStyle(string key)
        {
            // A key found on the page wins even when its value is not a Style; the result is then
            // null, with no fallback to application resources.
            if (Resources != null && Resources.TryGetValue(key, out var value))
            {
                return value as Style;
            }

            var appResources = Application.Current?.Resources;
            if (appResources != null && appResources.TryGetValue(key, out value))
            {
                return value as Style;
            }

            return null;
        }
    }
}
