/*
 * Builds the row template for a sales-claim list as a grid with one column per entry in
 * SalesClaimColumns. Each column's width is bound to that entry's Header property through a
 * converter looked up by key, and each column's label is bound to its Path property.
 * FindValueConverter looks in the page resources first, then the application resources.
 */
using System.ComponentModel;
using Com.OneSignal;
using FreshMvvm;
using Newtonsoft.Json;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace FendaRex.Elnovia.Pages
{	
	public partial class HomePageHub : ContentPage, INotifyPropertyChanged
    {
        /// <summary>
        /// Array order is column order, so entry 9 pairs the width bound to DateofSaleHeader with a
        /// label showing OnlySaleDateAsString; adding a pair adds both a column and its label.
        /// </summary>
        private static readonly (string Header, string Path)[] SalesClaimColumns =
        {
            ("ExternalSalesIdentifierHeader", "ExternalSalesIdentifier"),
            ("SellingUserHeader", "SellingUser"),
            ("ExternalIdentifierHeader", "ExternalIdentifier"),
            ("CategoryHeader", "Category"),
            ("ProductHeader", "Product"),
            ("ProductTypeHeader", "ProductType"),
            ("DescriptionHeader", "Description"),
            ("ValueHeader", "Value"),
            ("QuantityHeader", "Quantity"),
            ("DateofSaleHeader", "OnlySaleDateAsString"),
            ("OrganisationHeader", "Organisation"),
            ("ClaimStatusDisplayName", "ClaimStatusDisplayName"),
        };

        private DataTemplate CreateSalesClaimRowTemplate()
        {
            // The factory runs for each cell the template creates, so every row gets its own grid
            // and bindings.
            return new DataTemplate(() =>
            {
                var grid = new Grid { ColumnSpacing = 2d };

                for (int column = 0; column < SalesClaimColumns.Length; column++)
                {
                    var definition = new ColumnDefinition();
                    // A null converter from FindValueConverter leaves the header value
                    // unconverted.
                    definition.SetBinding(ColumnDefinition.WidthProperty,
                        new Binding(SalesClaimColumns[column].Header, BindingMode.OneWay, FindValueConverter("ValueToWidthConverterCC")));
                    grid.ColumnDefinitions.Add(definition);
                }

                for (int column = 0; column < SalesClaimColumns.Length; column++)
                {
                    var label = new Label
                    {
                        HorizontalOptions = LayoutOptions.Center,
                        VerticalOptions = LayoutOptions.Center
                    };
                    // Using the same index as the definitions loop keeps each label under the
                    // width of its own header.
                    Grid.SetColumn(label, column);
                    label.SetBinding(Label.TextProperty, SalesClaimColumns[column].Path);
                    grid.Children.Add(label);
                }

                var content = new ContentView { Content = grid };
                return new ViewCell { View = content };
            });
        }

        private IValueConverter FindValueConverter(string key)
        {
            // A key that exists but holds something other than a converter yields null through the
            // cast, without checking the application resources.
            if (Resources != null && Resources.TryGetValue(key, out var value))
                return value as IValueConverter;

            var appResources = Application.Current?.Resources;
            if (appResources != null && appResources.TryGetValue(key, out var appValue))
                return appValue as IValueConverter;

            return null;
        }
    }
}
