/*
 * Builds the row template for a list, in which each cell is a two-column grid with centered labels
 * bound to the item's UserName and DisplayTarget.
 */
using System.ComponentModel;
using Xamarin.Forms;

namespace FendaRex.Elnovia.Pages
{
    public partial class HomePage : ContentPage, INotifyPropertyChanged
    {
        #region templates

        /// <summary>
        /// Builds the list row showing the user name and the display target
        /// </summary>
        private static DataTemplate CreateUserRowTemplate()
        {
            // The factory runs for each cell created, so every row gets its own grid and labels.
            return new DataTemplate(() =>
            {
                var grid = new Grid { Padding = new Thickness(10) };
                // Two default star columns split the row width equally.
                grid.ColumnDefinitions.Add(new ColumnDefinition());
                grid.ColumnDefinitions.Add(new ColumnDefinition());

                var userNameLabel = new Label
                {
                    HorizontalOptions = LayoutOptions.Center,
                    VerticalOptions = LayoutOptions.Center,
                    FontSize = 15
                };
                userNameLabel.SetBinding(Label.TextProperty, "UserName");
                grid.Children.Add(userNameLabel, 0, 0);

                var displayTargetLabel = new Label
                {
                    HorizontalOptions = LayoutOptions.Center,
                    VerticalOptions = LayoutOptions.Center,
                    FontSize = 15
                };
                displayTargetLabel.SetBinding(Label.TextProperty, "DisplayTarget");
                // Column 1, row 0 puts the target right of the name.
                grid.Children.Add(displayTargetLabel, 1, 0);

                // The grid is wrapped in a ViewCell because list templates produce cells, not bare
                // views.
                return new ViewCell { View = grid };
            });
        }

        #endregion
    }
}
