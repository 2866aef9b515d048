/*
 * Builds the header row for the claim list as a data template: a grid with one column per entry in
 * the header path list. Each column's width and its label's text are bound to the same property of
 * the header's binding context. Colours, styles and the width converter are looked up by key,
 * first in the page's resources and then in the application's.
 */
using FendaRex.Elnovia.Helpers;
using FendaRex.Elnovia.Interfaces;
using FendaRex.Elnovia.Models;
using FreshMvvm;
using FreshTinyIoC;
using Rg.Plugins.Popup.Extensions;
using System.ComponentModel;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace FendaRex.Elnovia.Pages
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class HomePage : ContentPage, INotifyPropertyChanged
    {
        /// <summary>
        /// Array order sets the column order, and each entry serves as both the width binding path
        /// and the text binding path.
        /// </summary>
        private static readonly string[] ClaimHeaderPaths =
        {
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

        private DataTemplate CreateClaimHeaderTemplate()
        {
            // The factory runs each time the template is instantiated, so every header gets its
            // own new grid.
            return new DataTemplate(() =>
            {
                var grid = new Grid
                {
                    BackgroundColor = (Color)FindStaticResource("primaryColor"),
                    ColumnSpacing = 2
                };

                for (int column = 0; column < ClaimHeaderPaths.Length; column++)
                {
                    string path = ClaimHeaderPaths[column];

                    var columnDefinition = new ColumnDefinition();
                    // The converter turns the bound value into the column width.
                    columnDefinition.SetBinding(ColumnDefinition.WidthProperty,
                        new Binding(path, BindingMode.OneWay, (IValueConverter)FindStaticResource("ValueToWidthConverterCC")));
                    grid.ColumnDefinitions.Add(columnDefinition);

                    var label = new Label
                    {
                        HorizontalOptions = LayoutOptions.Center,
                        VerticalOptions = LayoutOptions.Center,
                        Style = (Style)FindStaticResource("listHeaderLabelStyle")
                    };
                    // The label uses the same index as the definition added above, so
                    // "CategoryHeader" lands in column 3.
                    Grid.SetColumn(label, column);
                    label.SetBinding(Label.TextProperty, path);
                    grid.Children.Add(label);
                }

                return grid;
            });
        }

        /// <summary>
        /// Returns null when neither dictionary holds the key.
        /// </summary>
        private object FindStaticResource(string key)
        {
            if (Resources != null && Resources.TryGetValue(key, out var value))
                return value;
            if (Application.Current != null && Application.Current.Resources != null
                && Application.Current.Resources.TryGetValue(key, out value))
                return value;
            return null;
        }
    }
}
