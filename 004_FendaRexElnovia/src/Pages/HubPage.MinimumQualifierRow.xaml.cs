/*
 * Builds the row template for a Xamarin.Forms list: each row is a padded grid of five centred
 * labels bound to properties of the row's item, and the whole row is hidden whenever that item's
 * IsMinimumQualifierEnabled value is false.
 */
using Xamarin.Forms;
using Rg.Plugins.Popup.Services;
using Plugin.LatestVersion;

namespace FendaRex.Elnovia.Pages
{
    public partial class HubPage : ContentPage
    {
        private static DataTemplate CreateMinimumQualifierTemplate()
        {
            // The factory runs each time the template is instantiated, so every cell gets its own
            // grid and labels rather than sharing one set.
            return new DataTemplate(() =>
            {
                var grid = new Grid { Padding = new Thickness(10d) };
                grid.SetBinding(VisualElement.IsVisibleProperty, "IsMinimumQualifierEnabled");
                // These are five equal star-width columns, one per label below; adding a label
                // needs another column here.
                grid.ColumnDefinitions.Add(new ColumnDefinition());
                grid.ColumnDefinitions.Add(new ColumnDefinition());
                grid.ColumnDefinitions.Add(new ColumnDefinition());
                grid.ColumnDefinitions.Add(new ColumnDefinition());
                grid.ColumnDefinitions.Add(new ColumnDefinition());

                grid.Children.Add(CreateMinimumQualifierLabel(0, "UserName"));
                grid.Children.Add(CreateMinimumQualifierLabel(1, "DisplayTarget"));
                grid.Children.Add(CreateMinimumQualifierLabel(2, "DisplayAchived"));
                grid.Children.Add(CreateMinimumQualifierLabel(3, "DisplayMQTarget"));
                grid.Children.Add(CreateMinimumQualifierLabel(4, "DisplayMQAchieved"));

                return new ViewCell { View = grid };
            });
        }

        private static Label CreateMinimumQualifierLabel(int column, string path)
        {
            var label = new Label
            {
                HorizontalOptions = LayoutOptions.Center,
                FontSize = 12d,
                VerticalOptions = LayoutOptions.Center
            };
            // No row definitions are added, so all labels share the grid's single implicit row.
            Grid.SetRow(label, 0);
            Grid.SetColumn(label, column);
            // The path is resolved against the cell's binding context, so a name that does not
            // match a property leaves the label blank instead of throwing.
            label.SetBinding(Label.TextProperty, path);
            return label;
        }
    }
}
