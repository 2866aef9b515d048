/*
 * Builds, in code, the item templates HomePage uses for its ranking list and its performance chart
 * card. Each template's factory runs once per item and creates a fresh ViewCell tree with its own
 * name scope. Converters and styles come from LookupStaticResource, which checks the page's
 * resources before the application's.
 */
namespace FendaRex.Elnovia.Pages
{
	using Microcharts.Forms;
	using Xamarin.Forms;
	using Xamarin.Forms.Internals;

	public partial class HomePage : ContentPage, System.ComponentModel.INotifyPropertyChanged
	{
		private object LookupStaticResource(string key)
		{
			// Page resources win over application resources with the same key; a key found in
			// neither returns null, and casting null to a reference type does not throw.
			object value;
			if (Resources != null && Resources.TryGetValue(key, out value))
				return value;
			if (Application.Current != null && Application.Current.Resources != null && Application.Current.Resources.TryGetValue(key, out value))
				return value;
			return null;
		}

		private DataTemplate CreateRankingItemTemplate()
		{
			return new DataTemplate(() =>
			{
				var container = new ContentView();
				var cell = new ViewCell();
				NameScope.SetNameScope(cell, new NameScope());
				container.Margin = new Thickness(0, 2, 0, 0);

				var grid = new Grid();
				// The row background follows the item's IsWinner through the resource converter;
				// if that resource is absent, the binding has no converter.
				grid.SetBinding(VisualElement.BackgroundColorProperty, new Binding(
					"IsWinner",
					BindingMode.OneWay,
					(IValueConverter)LookupStaticResource("isWinnerToBgColorConverter")));
				// Star weights 0.2/0.6/0.2 split the row 20/60/20 percent, so a 300-unit row gives
				// 60, 180 and 60 to rank, name and result.
				grid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(.2, GridUnitType.Star) });
				grid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(.6, GridUnitType.Star) });
				grid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(.2, GridUnitType.Star) });

				var rankLabel = new Label
				{
					HorizontalOptions = LayoutOptions.Center,
					VerticalOptions = LayoutOptions.Center
				};
				Grid.SetColumn(rankLabel, 0);
				rankLabel.SetBinding(Label.TextProperty, "Rank");
				grid.Children.Add(rankLabel);

				var nameLabel = new Label
				{
					HorizontalOptions = LayoutOptions.Start,
					VerticalOptions = LayoutOptions.Center
				};
				Grid.SetColumn(nameLabel, 1);
				nameLabel.SetBinding(Label.TextProperty, "FullName");
				grid.Children.Add(nameLabel);

				var resultLabel = new Label
				{
					HorizontalOptions = LayoutOptions.Center,
					VerticalOptions = LayoutOptions.Center
				};
				Grid.SetColumn(resultLabel, 2);
				resultLabel.SetBinding(Label.TextProperty, "Result");
				grid.Children.Add(resultLabel);

				container.Content = grid;
				cell.View = container;
				return cell;
			});
		}

		/// <summary>
		/// The league card's participant row (HomePage.LeagueCard) is the ranking row above.
		/// </summary>
		private object CreateLeagueParticipantCell() => CreateRankingItemTemplate().CreateContent();

		private DataTemplate CreatePerformanceChartTemplate()
		{
			return new DataTemplate(() =>
			{
				var titleLabel = new Label();
				var radialChart = new ChartView();
				var layout = new StackLayout();
				var frame = new Frame();
				var container = new ContentView();
				var cell = new ViewCell();

				var nameScope = new NameScope();
				NameScope.SetNameScope(cell, nameScope);
				((INameScope)nameScope).RegisterName("radialChart", radialChart);
				if (radialChart.StyleId == null)
					radialChart.StyleId = "radialChart";

				container.Padding = new Thickness(2);
				frame.HasShadow = true;

				titleLabel.Style = (Style)LookupStaticResource("hubComponentTitleLabelStyle");
				titleLabel.Text = "My Performance Infographic";
				layout.Children.Add(titleLabel);

				radialChart.HeightRequest = 300d;
				radialChart.Margin = new Thickness(16);
				// No chart data is set here; the handler runs each time the cell's binding context
				// changes, such as when it receives its item.
				radialChart.BindingContextChanged += ChartView_BindingContextChanged_2;
				layout.Children.Add(radialChart);

				frame.Content = layout;
				container.Content = frame;
				cell.View = container;
				return cell;
			});
		}
	}
}
