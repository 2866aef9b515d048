/*
 * Builds, for the home page, a list-row template that shows an item's TargetLevel, Target and
 * Points in three centred columns, with the row background bound to its IsSelected value through a
 * converter found in page resources or, failing that, application resources.
 */
using System.ComponentModel;
using FendaRex.Elnovia.DataTemplateSelectors;
using FendaRex.Elnovia.Interface;
using FendaRex.Elnovia.Services;
using FendaRex.Elnovia.ViewModels;
using Xamarin.Forms;

namespace FendaRex.Elnovia.Pages
{
	public partial class HomePage : ContentPage, INotifyPropertyChanged
	{
		private DataTemplate CreateTargetLevelTemplate()
		{
			// The factory runs for each row the list creates, so the converter lookup and all
			// views are rebuilt per row.
			return new DataTemplate(() =>
			{
				object converter = null;
				// If neither dictionary has the key, converter stays null and IsSelected binds
				// without conversion.
				if (Resources == null || !Resources.TryGetValue("isWinnerToBgColorConverter", out converter))
				{
					Application.Current?.Resources?.TryGetValue("isWinnerToBgColorConverter", out converter);
				}

				// Star widths 1:2:1 give the Target column half the row width.
				var grid = new Grid
				{
					ColumnDefinitions =
					{
						new ColumnDefinition { Width = new GridLength(1, GridUnitType.Star) },
						new ColumnDefinition { Width = new GridLength(2, GridUnitType.Star) },
						new ColumnDefinition { Width = new GridLength(1, GridUnitType.Star) }
					}
				};
				grid.SetBinding(VisualElement.BackgroundColorProperty,
					new Binding("IsSelected", BindingMode.OneWay, converter as IValueConverter));

				var targetLevelLabel = new Label
				{
					HorizontalOptions = LayoutOptions.Center,
					VerticalOptions = LayoutOptions.Center
				};
				Grid.SetColumn(targetLevelLabel, 0);
				targetLevelLabel.SetBinding(Label.TextProperty, "TargetLevel");
				grid.Children.Add(targetLevelLabel);

				var targetLabel = new Label
				{
					HorizontalOptions = LayoutOptions.Center,
					VerticalOptions = LayoutOptions.Center
				};
				Grid.SetColumn(targetLabel, 1);
				targetLabel.SetBinding(Label.TextProperty, "Target");
				grid.Children.Add(targetLabel);

				var pointsLabel = new Label
				{
					HorizontalOptions = LayoutOptions.Center,
					VerticalOptions = LayoutOptions.Center
				};
				Grid.SetColumn(pointsLabel, 2);
				pointsLabel.SetBinding(Label.TextProperty, "Points");
				grid.Children.Add(pointsLabel);

				var contentView = new ContentView
				{
					Content = grid
				};

				// The ContentView is wrapped in a ViewCell, the cell type this template returns.
				return new ViewCell
				{
					View = contentView
				};
			});
		}
	}
}
