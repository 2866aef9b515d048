// Stand-in for the NuGet package Microcharts.Forms (namespace Microcharts.Forms), written from the program's callers.
// A Forms view that holds a chart; it is not drawn, because the renderer is not rebuilt.
using Xamarin.Forms;

namespace Microcharts.Forms
{
    public class ChartView : View
    {
        public static readonly BindableProperty ChartProperty =
            BindableProperty.Create(nameof(Chart), typeof(Chart), typeof(ChartView));

        public Chart Chart
        {
            get => (Chart)GetValue(ChartProperty);
            set => SetValue(ChartProperty, value);
        }
    }
}
