/*
 * Builds a list-cell template for sales: each row is a grid of three centered labels whose text is
 * bound by property name to the row item's product, date string and points.
 */
using FreshMvvm;
using ImageCircle.Forms.Plugin.Abstractions;
using Newtonsoft.Json;
using Plugin.Multilingual;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace FendaRex.Elnovia.Pages
{
	public partial class HubPage : ContentPage
	{
		// Row layout for a sale: product, sale date and points.
		private static DataTemplate CreateSaleRowTemplate()
		{
			// The factory lambda runs for each cell the list creates, so every row gets its own
			// grid and labels instead of sharing one view.
			return new DataTemplate(() =>
			{
				var grid = new Grid();
				grid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(1, GridUnitType.Star) });
				// Star widths of 1, 2 and 1 split the row 1:2:1, so a 100-unit-wide row gives the
				// date column 50 units and the other two columns 25 each.
				grid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(2, GridUnitType.Star) });
				grid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(1, GridUnitType.Star) });

				var productLabel = new Label
				{
					HorizontalOptions = LayoutOptions.Center,
					VerticalOptions = LayoutOptions.Center
				};
				Grid.SetColumn(productLabel, 0);
				// The binding path resolves against the cell's BindingContext, the sale item the
				// list assigns to that row.
				productLabel.SetBinding(Label.TextProperty, new Binding("Product"));
				grid.Children.Add(productLabel);

				var dateLabel = new Label
				{
					HorizontalOptions = LayoutOptions.Center,
					VerticalOptions = LayoutOptions.Center
				};
				Grid.SetColumn(dateLabel, 1);
				dateLabel.SetBinding(Label.TextProperty, new Binding("DateOfSale_OnlyDateAsString"));
				grid.Children.Add(dateLabel);

				var pointsLabel = new Label
				{
					HorizontalOptions = LayoutOptions.Center,
					VerticalOptions = LayoutOptions.Center
				};
				Grid.SetColumn(pointsLabel, 2);
				pointsLabel.SetBinding(Label.TextProperty, new Binding("Points"));
				grid.Children.Add(pointsLabel);

				return new ViewCell
				{
					View = new ContentView { Content = grid }
				};
			});
		}
	}
}
