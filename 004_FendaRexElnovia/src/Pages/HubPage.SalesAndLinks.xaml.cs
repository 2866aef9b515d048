/*
 * Builds HubPage's list cells in code: a three-column sale row bound to a sale item's date text,
 * product and quantity, and a framed "Links" component whose inner list uses one label cell per
 * link and sends taps to LinksList_LinkTapped. Styles come from FindStyle by key.
 */
using Xamarin.Forms;

namespace FendaRex.Elnovia.Pages
{
	public partial class HubPage : ContentPage
	{
		/// <summary>
		/// Each call builds fresh views, as DataTemplate's factory needs, so every realized row
		/// owns its own labels.
		/// </summary>
		private object CreateSaleItemCell()
		{
			var dateLabel = new Label
			{
				HorizontalOptions = LayoutOptions.Center,
				VerticalOptions = LayoutOptions.Center
			};
			Grid.SetColumn(dateLabel, 0);
			dateLabel.SetBinding(Label.TextProperty, "OnlySaleDateAsString");

			var productLabel = new Label
			{
				HorizontalOptions = LayoutOptions.Center,
				VerticalOptions = LayoutOptions.Center
			};
			Grid.SetColumn(productLabel, 1);
			productLabel.SetBinding(Label.TextProperty, "Product");

			var quantityLabel = new Label
			{
				HorizontalOptions = LayoutOptions.Center,
				VerticalOptions = LayoutOptions.Center
			};
			Grid.SetColumn(quantityLabel, 2);
			quantityLabel.SetBinding(Label.TextProperty, "Quantity");

			var grid = new Grid { ColumnSpacing = 0.0 };
			// Star widths split the row in a 1.5 : 2 : 1 ratio; a 450-unit row gives columns of
			// 150, 200 and 100.
			grid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(1.5, GridUnitType.Star) });
			grid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(2.0, GridUnitType.Star) });
			grid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(1.0, GridUnitType.Star) });
			grid.Children.Add(dateLabel);
			grid.Children.Add(productLabel);
			grid.Children.Add(quantityLabel);

			return new ViewCell
			{
				View = new ContentView { Content = grid }
			};
		}

		private object CreateLinksComponentCell()
		{
			var titleLabel = new Label
			{
				Style = FindStyle("hubComponentTitleLabelStyle"),
				Text = "Links"
			};
			Grid.SetRow(titleLabel, 0);

			var linksList = new ListView(ListViewCachingStrategy.RecycleElement)
			{
				StyleId = "LinksList",
				Margin = new Thickness(0.0),
				VerticalOptions = LayoutOptions.StartAndExpand,
				HorizontalOptions = LayoutOptions.FillAndExpand,
				RowHeight = 50,
				SeparatorVisibility = SeparatorVisibility.None,
				ItemTemplate = new DataTemplate(CreateLinkCell)
			};
			Grid.SetRow(linksList, 1);
			// The path resolves against the cell's binding context, so the outer list item must
			// expose Data with a Links collection.
			linksList.SetBinding(ListView.ItemsSourceProperty, "Data.Links");
			linksList.ItemSelected += ClearListItemSelection;
			linksList.ItemTapped += LinksList_LinkTapped;

			var grid = new Grid();
			grid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
			// The Auto row takes the title's measured height and the star row gives the list
			// everything left.
			grid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Star });
			grid.Children.Add(titleLabel);
			grid.Children.Add(linksList);

			var frame = new Frame
			{
				HasShadow = true,
				Content = grid
			};

			return new ViewCell
			{
				View = new ContentView
				{
					Padding = new Thickness(2.0),
					Content = frame
				}
			};
		}

		private object CreateLinkCell()
		{
			var linkLabel = new Label
			{
				HorizontalOptions = LayoutOptions.Center,
				VerticalOptions = LayoutOptions.Center,
				Style = FindStyle("linkLabelStyle")
			};
			Grid.SetColumn(linkLabel, 0);
			linkLabel.SetBinding(Label.TextProperty, "DisplayName");

			return new ViewCell
			{
				View = new ContentView { Content = linkLabel }
			};
		}

		private Style FindStyle(string key)
		{
			object value;
			// Page resources are searched first, so a page key shadows an application key of the
			// same name; a found value that is not a Style returns null instead of falling
			// through.
			if (Resources != null && Resources.TryGetValue(key, out value))
				return value as Style;
			if (Application.Current != null && Application.Current.Resources != null && Application.Current.Resources.TryGetValue(key, out value))
				return value as Style;
			// Null when neither dictionary has the key, leaving the label at its default
			// appearance.
			return null;
		}
	}
}
