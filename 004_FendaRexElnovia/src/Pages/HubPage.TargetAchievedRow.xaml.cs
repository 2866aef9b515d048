/*
 * Builds the row template for a HubPage list in code: each row is a padded three-column grid of
 * centered labels bound to an item's UserName, DisplayTarget and DisplayAchived, wrapped in a
 * ViewCell. The template gets CreateTargetRowCell as a factory, so every row gets its own views.
 */
using FendaRex.Elnovia.Helpers;
using Microcharts;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace FendaRex.Elnovia.Pages
{
    public partial class HubPage : ContentPage
    {
        private static DataTemplate CreateTargetRowTemplate()
        {
            return new DataTemplate(CreateTargetRowCell);
        }

        private static object CreateTargetRowCell()
        {
            var grid = new Grid
            {
                Padding = new Thickness(10d)
            };
            // Columns with no width given are star-sized, so the three share the row width
            // equally.
            grid.ColumnDefinitions.Add(new ColumnDefinition());
            grid.ColumnDefinitions.Add(new ColumnDefinition());
            grid.ColumnDefinitions.Add(new ColumnDefinition());

            // The numbers are the column and the row, so the labels sit side by side in one row.
            grid.Children.Add(CreateTargetRowLabel("UserName"), 0, 0);
            grid.Children.Add(CreateTargetRowLabel("DisplayTarget"), 1, 0);
            grid.Children.Add(CreateTargetRowLabel("DisplayAchived"), 2, 0);

            return new ViewCell
            {
                View = grid
            };
        }

        private static Label CreateTargetRowLabel(string bindingPath)
        {
            var label = new Label
            {
                HorizontalOptions = LayoutOptions.Center,
                FontSize = 12d,
                VerticalOptions = LayoutOptions.Center
            };
            // The path is resolved against the cell's BindingContext, which is the list item the
            // row shows.
            label.SetBinding(Label.TextProperty, bindingPath);
            return label;
        }
    }
}
