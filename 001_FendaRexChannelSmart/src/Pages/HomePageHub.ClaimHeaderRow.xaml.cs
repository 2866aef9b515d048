/*
 * Builds the header row for a claim list as a grid with one column per entry in ClaimHeaderPaths.
 * Each column's width and each label's text are bound to the same path, resolved against whatever
 * BindingContext the grid later receives. Shared styling and the width converter come from
 * FindStaticResource, which checks the page's resources before the application's.
 */
using Xamarin.Forms;

namespace FendaRex.Elnovia.Pages {
    public partial class HomePageHub : ContentPage {

        /// <summary>
        /// Array order sets column order, and the same index pairs each column with its label.
        /// </summary>
        private static readonly string[] ClaimHeaderPaths = {
            "ExternalSalesIdentifierHeader",
            "SellingUserHeader",
            "ExternalIdentifierHeader",
            "CategoryHeader",
            "ProductHeader",
            "ProductTypeHeader",
            "DescriptionHeader",
            "ValueHeader",
            "QuantityHeader",
            "DateofSaleHeader",
            "OrganisationHeader",
            "ClaimStatusDisplayName"
        };

        private Grid CreateClaimHeaderRow() {
            Grid grid = new Grid();
            grid.BackgroundColor = (Color)FindStaticResource("primaryColor");
            grid.ColumnSpacing = 2;

            foreach (string path in ClaimHeaderPaths) {
                ColumnDefinition column = new ColumnDefinition();
                IValueConverter widthConverter = (IValueConverter)FindStaticResource("ValueToWidthConverterCC");
                // Width goes through the converter, so the bound value needn't already be a
                // GridLength.
                column.SetBinding(ColumnDefinition.WidthProperty, new Binding(path, BindingMode.TwoWay, widthConverter));
                grid.ColumnDefinitions.Add(column);
            }

            for (int i = 0; i < ClaimHeaderPaths.Length; i++) {
                Label label = new Label();
                // Index i puts this label in the column created for ClaimHeaderPaths[i].
                Grid.SetColumn(label, i);
                label.HorizontalOptions = LayoutOptions.Center;
                label.VerticalOptions = LayoutOptions.Center;
                label.Style = (Style)FindStaticResource("listHeaderLabelStyle");
                label.SetBinding(Label.TextProperty, ClaimHeaderPaths[i]);
                grid.Children.Add(label);
            }

            return grid;
        }

        private object FindStaticResource(string key) {
            if (Resources != null && Resources.TryGetValue(key, out object value))
                return value;
            // Used when the page has no resources or lacks this key.
            return Application.Current.Resources[key];
        }
    }
}
