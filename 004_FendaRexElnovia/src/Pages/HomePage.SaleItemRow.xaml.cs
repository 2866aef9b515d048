using FendaRex.Elnovia.Pages;
using FendaRex.Elnovia.PageModels;
using FendaRex.Elnovia.Models;
using System.ComponentModel;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Plugin.Connectivity;
using Rg.Plugins.Popup.Services;
using Plugin.Multilingual;

namespace FendaRex.Elnovia.Pages
{
    //[XamlCompilation(XamlCompilationOptions.Compile)] one is on HomePage.CmsMessageTemplates
    public partial class HomePage : ContentPage, INotifyPropertyChanged
    {
#if false // repeat: HomePage.xaml.cs has the one constructor (InitializeComponent, BindingContext = this)
		public HomePage ()
		{
			this.InitializeComponent ();
            // The page is its own binding context, so bindings in the XAML resolve against members
            // of HomePage.
            BindingContext = this;
        }
#endif

        // Row of the sales list: product, date of sale and points, each centred in its column.
        private DataTemplate CreateSaleItemTemplate()
        {
            // The factory runs once for each cell the list creates, so every row gets its own grid
            // and labels; views cannot be shared between rows.
            return new DataTemplate(() =>
            {
                var grid = new Grid();
                grid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(1, GridUnitType.Star) });
                // Widths are 1:2:1, so the date gets half the row. On a row 400 units wide,
                // product and points get 100 each and date gets 200.
                grid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(2, GridUnitType.Star) });
                grid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(1, GridUnitType.Star) });

                var productLabel = new Label
                {
                    HorizontalOptions = LayoutOptions.Center,
                    VerticalOptions = LayoutOptions.Center
                };
                Grid.SetColumn(productLabel, 0);
                // Binding paths are plain strings resolved against each row's item at runtime. A
                // renamed or misspelled property leaves the label empty with no compile error.
                productLabel.SetBinding(Label.TextProperty, "Product");
                grid.Children.Add(productLabel);

                var dateLabel = new Label
                {
                    HorizontalOptions = LayoutOptions.Center,
                    VerticalOptions = LayoutOptions.Center
                };
                Grid.SetColumn(dateLabel, 1);
                dateLabel.SetBinding(Label.TextProperty, "DateOfSale_OnlyDateAsString");
                grid.Children.Add(dateLabel);

                var pointsLabel = new Label
                {
                    HorizontalOptions = LayoutOptions.Center,
                    VerticalOptions = LayoutOptions.Center
                };
                Grid.SetColumn(pointsLabel, 2);
                pointsLabel.SetBinding(Label.TextProperty, "Points");
                grid.Children.Add(pointsLabel);

                return new ViewCell
                {
                    View = new ContentView { Content = grid }
                };
            });
        }
    }
}
