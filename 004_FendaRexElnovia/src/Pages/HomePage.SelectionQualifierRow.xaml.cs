/*
 * Builds the row template for a list on the home page, where each row shows three values from its
 * bound item side by side in equal columns. A new ViewCell is created from the template's factory
 * for each row, and the labels read their text from that row's binding context.
 */
namespace FendaRex.Elnovia.Pages
{
    using Xamarin.Forms;

    public partial class HomePage : ContentPage
    {
        private static DataTemplate CreateTargetRowTemplate()
        {
            // The factory lambda runs each time the list needs a new cell, so no views are shared
            // between rows.
            return new DataTemplate(() =>
            {
                Grid grid = new Grid();
                grid.Padding = new Thickness(10.0);
                // Default column definitions are star-sized, so the three columns split the width
                // equally.
                grid.ColumnDefinitions.Add(new ColumnDefinition());
                grid.ColumnDefinitions.Add(new ColumnDefinition());
                grid.ColumnDefinitions.Add(new ColumnDefinition());

                Label userNameLabel = new Label();
                Grid.SetRow(userNameLabel, 0);
                Grid.SetColumn(userNameLabel, 0);
                userNameLabel.HorizontalOptions = LayoutOptions.Center;
                userNameLabel.VerticalOptions = LayoutOptions.Center;
                userNameLabel.FontSize = 15.0;
                // Bindings resolve against the row item, and a missing property leaves the label
                // blank rather than throwing.
                userNameLabel.SetBinding(Label.TextProperty, "UserName");
                grid.Children.Add(userNameLabel);

                Label targetLabel = new Label();
                Grid.SetRow(targetLabel, 0);
                Grid.SetColumn(targetLabel, 1);
                targetLabel.HorizontalOptions = LayoutOptions.Center;
                targetLabel.VerticalOptions = LayoutOptions.Center;
                targetLabel.FontSize = 15.0;
                targetLabel.SetBinding(Label.TextProperty, "DisplayTarget");
                grid.Children.Add(targetLabel);

                Label mqTargetLabel = new Label();
                Grid.SetRow(mqTargetLabel, 0);
                Grid.SetColumn(mqTargetLabel, 2);
                mqTargetLabel.HorizontalOptions = LayoutOptions.Center;
                mqTargetLabel.VerticalOptions = LayoutOptions.Center;
                mqTargetLabel.FontSize = 15.0;
                mqTargetLabel.SetBinding(Label.TextProperty, "DisplayMQTarget");
                grid.Children.Add(mqTargetLabel);

                // The grid is wrapped in a ViewCell because a list template must produce a Cell,
                // not a bare view.
                ViewCell cell = new ViewCell();
                cell.View = grid;
                return cell;
            });
        }
    }
}
