/*
 * Builds the row template for a sales history list, where each transaction is shown as a grid of
 * centred labels. The first column has a fixed width, and each later column's width follows a
 * header setting passed through a width converter. The two arrays must stay aligned: the value
 * array has one more entry than the header array, for the points column.
 */
using System.ComponentModel;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace FendaRex.Elnovia.Pages
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class HomePage : ContentPage, INotifyPropertyChanged
    {
        #region Settings

        /// <summary>
        /// Looked up first in the page's resources, then in the application's.
        /// </summary>
        private const string ValueToWidthConverterKey = "ValueToWidthConverterCC";

        // Header settings that drive the width of each bound column, in column order after the points column
        private static readonly string[] _transactionColumnHeaders =
        {
            "ExternalSalesIdentifierHeader",
            "ProductHeader",
            "DescriptionHeader",
            "QuantityHeader",
            "ValueHeader",
            "SaleDateHeader",
            "SellingUserHeader",
            "OrganisationHeader",
            "CategoryHeader",
            "ProductTypeHeader",
            "ExternalIdentifierHeader",
        };

        // Values shown in each column of a transaction row, in column order
        private static readonly string[] _transactionColumnValues =
        {
            "Points",
            "ExternalSalesIdentifier",
            "Product",
            "Description",
            "Quantity",
            "Value",
            "DateOfSale_OnlyDateAsString",
            "SellingUser",
            "Organisation",
            "Category",
            "ProductType",
            "ExternalIdentifier",
        };

        #endregion

        #region Templates

        /// <summary>
        /// Each cell the template creates gets its own grid and its own converter lookup.
        /// </summary>
        private DataTemplate CreateTransactionRowTemplate()
        {
            return new DataTemplate(() =>
            {
                var widthConverter = FindValueToWidthConverter();

                var rowGrid = new Grid { ColumnSpacing = 2 };

                // The points column has a fixed width
                rowGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(60) });

                foreach (var header in _transactionColumnHeaders)
                {
                    var column = new ColumnDefinition();
                    // Each width is bound one-way to its header setting by name and converted to a
                    // width.
                    column.SetBinding(ColumnDefinition.WidthProperty, new Binding(header, BindingMode.OneWay, widthConverter));
                    rowGrid.ColumnDefinitions.Add(column);
                }

                // The array index is also the grid column. For example, index 0 ("Points") goes in
                // the fixed 60-wide column, and index 1 goes in the column bound to
                // "ExternalSalesIdentifierHeader".
                for (var columnIndex = 0; columnIndex < _transactionColumnValues.Length; columnIndex++)
                {
                    var valueLabel = new Label
                    {
                        HorizontalOptions = LayoutOptions.Center,
                        VerticalOptions = LayoutOptions.Center
                    };
                    Grid.SetColumn(valueLabel, columnIndex);
                    valueLabel.SetBinding(Label.TextProperty, _transactionColumnValues[columnIndex]);
                    rowGrid.Children.Add(valueLabel);
                }

                // The grid is wrapped in a ViewCell so the template yields a cell.
                return new ViewCell
                {
                    View = new ContentView { Content = rowGrid }
                };
            });
        }

        private IValueConverter FindValueToWidthConverter()
        {
            // A converter in the page's resources takes precedence over one in the application's.
            if (Resources != null && Resources.TryGetValue(ValueToWidthConverterKey, out var pageResource))
            {
                return (IValueConverter)pageResource;
            }

            // The indexer throws if the key is missing here too.
            return (IValueConverter)Application.Current.Resources[ValueToWidthConverterKey];
        }

        #endregion
    }
}
