/*
 * Builds, in code, the header row template for the sales list, and takes over the hardware back
 * button. The template is a grid with a fixed "Points" column followed by one column per name in
 * the header list. Each column's width and label text are bound to the binding-context property of
 * that name. Styles, colours and the converter are looked up on the page first, then on the
 * application.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using FendaRex.Elnovia.DataTemplateSelectors;
using FendaRex.Elnovia.DataViewModels;
using FendaRex.Elnovia.Models;
using FreshMvvm;
using Acr.UserDialogs;
using System.ComponentModel;
using Microcharts;
using Xamarin.Essentials;
using SkiaSharp;

namespace FendaRex.Elnovia.Pages
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class HomePageHub : ContentPage, INotifyPropertyChanged
    {
        /// <summary>
        /// Order matters: name i drives both the width and the label of grid column i + 1, so
        /// moving a name moves both together.
        /// </summary>
        private static readonly string[] SalesHeaderColumns =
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
            "ExternalIdentifierHeader"
        };

        protected override bool OnBackButtonPressed()
        {
            base.OnBackButtonPressed();
            // Returning true cancels the default back navigation. The exit command is queued on
            // the main thread instead.
            Device.BeginInvokeOnMainThread(() => homePageViewModel.ExitCommand.Execute(null));
            return true;
        }

        private DataTemplate CreateSalesHeaderTemplate()
        {
            return new DataTemplate(() =>
            {
                var grid = new Grid
                {
                    BackgroundColor = (Color)FindPageResource("primaryColor"),
                    ColumnSpacing = 2d
                };

                grid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(60) });
                foreach (var header in SalesHeaderColumns)
                {
                    var column = new ColumnDefinition();
                    // The bound value passes through this converter, so the column width is
                    // whatever the converter returns for it.
                    var widthConverter = (IValueConverter)FindPageResource("ValueToWidthConverterCC");
                    column.SetBinding(ColumnDefinition.WidthProperty, new Binding(header, BindingMode.OneWay, widthConverter));
                    grid.ColumnDefinitions.Add(column);
                }

                var pointsLabel = CreateHeaderLabel(0);
                pointsLabel.Text = "Points";
                grid.Children.Add(pointsLabel);

                // Column 0 is the fixed 60-unit Points column, so labels start at 1. With 11 names
                // the grid has 12 columns, numbered 0 to 11.
                for (int i = 0; i < SalesHeaderColumns.Length; i++)
                {
                    var label = CreateHeaderLabel(i + 1);
                    label.SetBinding(Label.TextProperty, SalesHeaderColumns[i]);
                    grid.Children.Add(label);
                }

                return grid;
            });
        }

        private Label CreateHeaderLabel(int column)
        {
            var label = new Label
            {
                HorizontalOptions = LayoutOptions.Center,
                VerticalOptions = LayoutOptions.Center
            };
            Grid.SetColumn(label, column);
            label.Style = (Style)FindPageResource("listHeaderLabelStyle");
            return label;
        }

        private object FindPageResource(string key)
        {
            if (Resources != null && Resources.TryGetValue(key, out var value))
                return value;
            // The application dictionary's indexer throws if the key is missing there as well.
            return Application.Current.Resources[key];
        }
    }
}
