/*
 * Builds the row template for a cell-based list: each row is a padded two-column grid of centered
 * labels, bound to the item's UserName and DisplayTarget properties and wrapped in a ViewCell.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace FendaRex.Elnovia.Pages
{
    public partial class HubPage : ContentPage
    {
        internal static DataTemplate CreateUserTargetTemplate()
        {
            // The factory runs for each cell the list creates, so every row gets its own grid and
            // labels instead of sharing one set of views.
            return new DataTemplate(() =>
            {
                var grid = new Grid
                {
                    Padding = new Thickness(10)
                };
                // Default column definitions are star-sized, so the two columns split the row
                // width equally.
                grid.ColumnDefinitions.Add(new ColumnDefinition());
                grid.ColumnDefinitions.Add(new ColumnDefinition());

                var userNameLabel = new Label
                {
                    HorizontalOptions = LayoutOptions.Center,
                    VerticalOptions = LayoutOptions.Center,
                    FontSize = 15
                };
                Grid.SetRow(userNameLabel, 0);
                Grid.SetColumn(userNameLabel, 0);
                // This binding and the DisplayTarget one are resolved against each cell's
                // BindingContext, which is the list item for that row.
                userNameLabel.SetBinding(Label.TextProperty, "UserName");
                grid.Children.Add(userNameLabel);

                var targetLabel = new Label
                {
                    HorizontalOptions = LayoutOptions.Center,
                    VerticalOptions = LayoutOptions.Center,
                    FontSize = 15
                };
                Grid.SetRow(targetLabel, 0);
                Grid.SetColumn(targetLabel, 1);
                targetLabel.SetBinding(Label.TextProperty, "DisplayTarget");
                grid.Children.Add(targetLabel);

                return new ViewCell
                {
                    View = grid
                };
            });
        }
    }
}
