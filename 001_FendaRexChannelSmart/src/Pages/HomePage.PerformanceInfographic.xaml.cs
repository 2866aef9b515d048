/*
 * Builds a data template for a list cell that shows a titled radial chart inside a shadowed,
 * padded frame. Styles are looked up by key, first in the page's resources and then in the
 * application's. The chart is registered by name in a name scope attached to the cell, and its
 * binding-context changes are handled by ChartView_BindingContextChanged_2.
 */
using System.ComponentModel;

using FreshMvvm;

using Xamarin.Forms;
using Xamarin.Forms.Internals;
using Xamarin.Forms.Xaml;
using Xamarin.Essentials;

using FendaRex.Elnovia.Converters;
using FendaRex.Elnovia.DataTemplateSelectors;
using FendaRex.Elnovia.Models;
using FendaRex.Elnovia.Helpers;
using FendaRex.Elnovia.Services;
using FendaRex.Elnovia.ViewModels;
using FendaRex.Elnovia.Enums;

using Microcharts;
using Microcharts.Forms;

namespace FendaRex.Elnovia.Pages
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class HomePage : ContentPage, INotifyPropertyChanged
    {
        private DataTemplate CreatePerformanceInfographicTemplate()
        {
            // The factory runs once for each cell created, so each cell gets its own label, chart
            // and event subscription.
            return new DataTemplate(() =>
            {
                var titleLabel = new Label
                {
                    Style = FindStaticStyle("hubComponentTitleLabelStyle"),
                    Text = "My Performance Infographic"
                };

                var radialChart = new ChartView
                {
                    StyleId = "radialChart",
                    HeightRequest = 300d,
                    Margin = new Thickness(16d)
                };
                radialChart.BindingContextChanged += ChartView_BindingContextChanged_2;

                var stack = new StackLayout();
                stack.Children.Add(titleLabel);
                stack.Children.Add(radialChart);

                var frame = new Frame
                {
                    HasShadow = true,
                    Content = stack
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

                // A new name scope for each cell keeps the name "radialChart" unique within that
                // cell, so it does not clash with charts in other cells.
                var nameScope = new NameScope();
                NameScope.SetNameScope(cell, nameScope);
                ((INameScope)nameScope).RegisterName("radialChart", radialChart);

                return cell;
            });
        }

        private Style FindStaticStyle(string key)
        {
            // When both dictionaries define the key, the page's value wins. A value under the key
            // that is not a Style makes the cast throw.
            if (Resources != null && Resources.TryGetValue(key, out var pageValue))
            {
                return (Style)pageValue;
            }

            if (Application.Current?.Resources != null && Application.Current.Resources.TryGetValue(key, out var appValue))
            {
                return (Style)appValue;
            }

            // Returns null when neither dictionary has the key, so the label gets no style.
            return null;
        }
    }
}
