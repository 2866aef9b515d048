/*
 * Builds, in code, a list-cell template for target levels: a three-column grid with 1:2:1 star
 * widths showing TargetLevel, Target and Points, and a background colour bound to IsSelected
 * through a converter. Resources are looked up on the page first, then on the application.
 */
using System.ComponentModel;
using FendaRex.Elnovia.Constants;
using FendaRex.Elnovia.Enums;
using FendaRex.Elnovia.ExternalServices.Interfaces;
using FendaRex.Elnovia.Helpers;
using FendaRex.Elnovia.Models.Cache;
using FendaRex.Elnovia.Models.Challenges;
using FendaRex.Elnovia.Models.Navigation;
using FendaRex.Elnovia.Services.Interfaces;
using FreshMvvm;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using BarDataEntry = FendaRex.Elnovia.Helpers.BarDataEntry;

namespace FendaRex.Elnovia.Pages {
	[XamlCompilation (XamlCompilationOptions.Compile)]
	public partial class HomePageHub : ContentPage, INotifyPropertyChanged {
		public HomePageHub () => this.InitializeComponent ();

		private DataTemplate CreateTargetLevelTemplate ()
		{
			// The factory runs for each created cell, so every cell gets its own grid and labels.
			return new DataTemplate (() => {
				var grid = new Grid ();
				// When the converter key is found nowhere, a null converter is passed to the
				// binding.
				grid.SetBinding (VisualElement.BackgroundColorProperty, new Binding ("IsSelected", BindingMode.OneWay,
					FindStaticResource ("isWinnerToBgColorConverter") as IValueConverter));
				grid.ColumnDefinitions.Add (new ColumnDefinition { Width = new GridLength (1, GridUnitType.Star) });
				grid.ColumnDefinitions.Add (new ColumnDefinition { Width = new GridLength (2, GridUnitType.Star) });
				grid.ColumnDefinitions.Add (new ColumnDefinition { Width = new GridLength (1, GridUnitType.Star) });

				grid.Children.Add (CreateCenteredLabel ("TargetLevel", 0));
				grid.Children.Add (CreateCenteredLabel ("Target", 1));
				grid.Children.Add (CreateCenteredLabel ("Points", 2));

				return new ViewCell {
					View = new ContentView { Content = grid }
				};
			});
		}

		private static Label CreateCenteredLabel (string path, int column)
		{
			var label = new Label {
				HorizontalOptions = LayoutOptions.Center,
				VerticalOptions = LayoutOptions.Center
			};
			Grid.SetColumn (label, column);
			// The path resolves against the cell's binding context, the list item.
			label.SetBinding (Label.TextProperty, new Binding (path));
			return label;
		}

		private object FindStaticResource (string key)
		{
			// A page resource hides an application resource with the same key.
			if (Resources != null && Resources.TryGetValue (key, out var value))
				return value;
			if (Application.Current?.Resources != null && Application.Current.Resources.TryGetValue (key, out value))
				return value;
			return null;
		}
	}
}
