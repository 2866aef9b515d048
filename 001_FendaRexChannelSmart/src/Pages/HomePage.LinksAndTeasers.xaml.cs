/*
 * Builds the home page's views in code: a shadowed card cell with a "Links" title over a list
 * bound to "Data.Links", one centered label row per link, and a teaser image that reacts to taps.
 * Styles are looked up by key, page resources first, then application resources.
 */
using Xamarin.Forms;

namespace FendaRex.Elnovia.Pages
{
	public partial class HomePage
	{
		/// <summary>
		/// Each read of this property creates a new DataTemplate instance.
		/// </summary>
		DataTemplate LinksTemplate => new DataTemplate(CreateLinksCell);

		DataTemplate TeaserImageTemplate => new DataTemplate(CreateTeaserImage);

		ViewCell CreateLinksCell()
		{
			var titleLabel = new Label
			{
				Style = FindStyle("hubComponentTitleLabelStyle"),
				Text = "Links"
			};
			Grid.SetRow(titleLabel, 0);

			// RecycleElement reuses row cells, so each row's content must come only from its
			// bindings.
			var linksList = new ListView(ListViewCachingStrategy.RecycleElement)
			{
				StyleId = "LinksList",
				Margin = new Thickness(0),
				VerticalOptions = LayoutOptions.StartAndExpand,
				HorizontalOptions = LayoutOptions.FillAndExpand,
				RowHeight = 50,
				SeparatorVisibility = SeparatorVisibility.None,
				ItemTemplate = new DataTemplate(CreateLinkCell)
			};
			Grid.SetRow(linksList, 1);
			// The path is resolved against the cell's BindingContext, so each bound item must
			// expose Data.Links.
			linksList.SetBinding(ListView.ItemsSourceProperty, "Data.Links");
			linksList.ItemSelected += ClearListItemSelection;
			linksList.ItemTapped += LinksList_LinkTapped;

			var grid = new Grid();
			grid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
			// The title row takes its own height and the list gets all remaining height.
			grid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(1, GridUnitType.Star) });
			grid.Children.Add(titleLabel);
			grid.Children.Add(linksList);

			var frame = new Frame
			{
				HasShadow = true,
				Content = grid
			};

			var container = new ContentView
			{
				Padding = new Thickness(2),
				Content = frame
			};

			return new ViewCell { View = container };
		}

		ViewCell CreateLinkCell()
		{
			var linkLabel = new Label
			{
				HorizontalOptions = LayoutOptions.Center,
				VerticalOptions = LayoutOptions.Center,
				Style = FindStyle("linkLabelStyle")
			};
			Grid.SetColumn(linkLabel, 0);
			linkLabel.SetBinding(Label.TextProperty, "DisplayName");

			var container = new ContentView { Content = linkLabel };

			return new ViewCell { View = container };
		}

		Image CreateTeaserImage()
		{
			var teaserImage = new Image
			{
				HorizontalOptions = LayoutOptions.FillAndExpand,
				VerticalOptions = LayoutOptions.FillAndExpand,
				Aspect = Aspect.Fill
			};
			teaserImage.SetBinding(Image.SourceProperty, "TeaserImage");

			var tapGesture = new TapGestureRecognizer();
			// The tapped item's Id becomes the gesture's parameter, so the Tapped handler can tell
			// which teaser was hit.
			tapGesture.SetBinding(TapGestureRecognizer.CommandParameterProperty, "Id");
			tapGesture.Tapped += TapGestureRecognizer_Tapped_5;
			teaserImage.GestureRecognizers.Add(tapGesture);

			return teaserImage;
		}

		Style FindStyle(string key)
		{
			// Page keys shadow application keys; a found value that is not a Style yields null
			// through the as cast.
			if (Resources != null && Resources.TryGetValue(key, out var value))
				return value as Style;

			if (Application.Current != null && Application.Current.Resources.TryGetValue(key, out value))
				return value as Style;

			// Reached when neither dictionary holds the key, leaving the Style property unset.
			return null;
		}
	}
}
