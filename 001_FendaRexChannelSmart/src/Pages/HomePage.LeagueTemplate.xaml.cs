/*
 * Builds, in code, the cell for one league card and returns it for use as a data template. The
 * card is a horizontally scrolling, shadowed frame. Its grid holds a title, text above and below,
 * a header row whose column widths follow bound Show* flags, and a participant list, with previous
 * and next arrows on either side. Styles, colours and converters come from FindStaticResource,
 * which searches parentValues in order and then the application. The list's item template receives
 * this card's own elements ahead of the outer parents, so its lookups search from the nearest
 * element outward.
 */
using System.Collections.Generic;
using System.ComponentModel;
using Xamarin.Forms;
using Xamarin.Forms.Internals;

namespace FendaRex.Elnovia.Pages {
    
    
    /// <summary>
    /// HomePage
    /// </summary>
    public partial class HomePage : ContentPage, INotifyPropertyChanged {
		
		private sealed partial class ed {
			
			internal object LoadDataTemplate() {
				var viewCell = new ViewCell();
				var scrollView = new ScrollView();
				var contentView = new ContentView();
				var frame = new Frame();
				var cardGrid = new Grid();
				var leagueGrid = new Grid();
				var contentGrid = new Grid();
				var headerGrid = new Grid();
				var leagueTitle = new Label();
				var textAboveLeague = new Label();
				var participantList = new ListView(ListViewCachingStrategy.RecycleElement);
				var textBelowLeague = new Label();

				// The name scope on the cell lets "ParticipantList" be found by name from within
				// this cell, and StyleId is set to the same name only if nothing has already set
				// it.
				INameScope nameScope = new NameScope();
				NameScope.SetNameScope(viewCell, nameScope);
				nameScope.RegisterName("ParticipantList", participantList);
				if (participantList.StyleId == null) {
					participantList.StyleId = "ParticipantList";
				}

				// Horizontal scrolling keeps the card reachable when the bound header and list
				// columns together are wider than the screen.
				scrollView.Orientation = ScrollOrientation.Horizontal;
				contentView.Padding = new Thickness(2);
				frame.HasShadow = true;
				frame.HorizontalOptions = LayoutOptions.FillAndExpand;
				frame.VerticalOptions = LayoutOptions.Center;

				cardGrid.ColumnSpacing = 1;
				// The two outer 20-unit columns hold the previous and next arrows added at the
				// end, and the middle Auto column holds leagueGrid.
				cardGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(20) });
				cardGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Auto });
				cardGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(20) });

				Grid.SetColumn(leagueGrid, 1);
				leagueGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
				leagueGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });

				Grid.SetRow(contentGrid, 0);
				contentGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
				contentGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
				contentGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
				// Rows are 0 title, 1 text above, 2 header, 3 participant list taking the
				// remaining space, and 4 text below.
				contentGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Star });
				contentGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
				contentGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Auto });

				Grid.SetRow(leagueTitle, 0);
				// FindStaticResource throws KeyNotFoundException if no parent or the application
				// defines this key, so building the cell fails rather than showing an unstyled
				// title.
				leagueTitle.Style = (Style)FindStaticResource("hubComponentTitleLabelStyle");
				leagueTitle.Text = "League";
				contentGrid.Children.Add(leagueTitle);

				Grid.SetRow(textAboveLeague, 1);
				textAboveLeague.HorizontalOptions = LayoutOptions.StartAndExpand;
				textAboveLeague.VerticalOptions = LayoutOptions.Center;
				textAboveLeague.SetBinding(Label.TextProperty, new Binding("Data.TextForAboveLeague"));
				contentGrid.Children.Add(textAboveLeague);

				Grid.SetRow(headerGrid, 2);
				headerGrid.BackgroundColor = (Color)FindStaticResource("primaryColor");

				// Each bound column's width is derived from a Data.Show* property through
				// widthConverter, so hiding a field is done by changing its column width.
				void AddBoundColumn(string path) {
					var column = new ColumnDefinition();
					column.SetBinding(ColumnDefinition.WidthProperty, new Binding(path, BindingMode.OneWay, (IValueConverter)FindStaticResource("widthConverter")));
					headerGrid.ColumnDefinitions.Add(column);
				}

				// The order of these definitions fixes the column indexes that AddHeaderLabel
				// uses: 0 rank, 1 participant with a fixed 20-star width, 2 result, 3 role, 4
				// organisation name, and 5 organisation code.
				AddBoundColumn("Data.ShowRank");
				headerGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(20, GridUnitType.Star) });
				AddBoundColumn("Data.ShowResult");
				AddBoundColumn("Data.ShowJobRoleColumn");
				AddBoundColumn("Data.ShowOrganisationNameColumn");
				AddBoundColumn("Data.ShowOrganisationCodeColumn");
				headerGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });

				void AddHeaderLabel(int column, LayoutOptions horizontalOptions, string path) {
					var label = new Label();
					Grid.SetColumn(label, column);
					Grid.SetRow(label, 0);
					label.HorizontalOptions = horizontalOptions;
					label.VerticalOptions = LayoutOptions.Center;
					label.Style = (Style)FindStaticResource("listHeaderLabelStyle");
					// Header text is bound rather than fixed, so the caption for each column comes
					// from the bound Data object.
					label.SetBinding(Label.TextProperty, new Binding(path, BindingMode.OneWay));
					headerGrid.Children.Add(label);
				}

				AddHeaderLabel(0, LayoutOptions.Center, "Data.LeagueRank");
				AddHeaderLabel(1, LayoutOptions.Start, "Data.LeagueParticipant");
				AddHeaderLabel(2, LayoutOptions.Start, "Data.LeagueResult");
				AddHeaderLabel(3, LayoutOptions.Start, "Data.LeagueRole");
				AddHeaderLabel(4, LayoutOptions.Start, "Data.LeagueOrgName");
				AddHeaderLabel(5, LayoutOptions.Start, "Data.LeagueOrgCode");
				contentGrid.Children.Add(headerGrid);

				Grid.SetRow(participantList, 3);
				participantList.Margin = new Thickness(0);
				participantList.VerticalOptions = LayoutOptions.StartAndExpand;
				participantList.HorizontalOptions = LayoutOptions.FillAndExpand;
				participantList.RowHeight = 50;
				participantList.SeparatorVisibility = SeparatorVisibility.None;
				// Rows are recycled (RecycleElement) and get a fixed 50-unit height, and the items
				// come from Data.Items on the cell's binding context.
				participantList.SetBinding(ListView.ItemsSourceProperty, new Binding("Data.Items"));
				participantList.ItemSelected += root.ClearListItemSelection;

				// The nested template's parents array places this card's elements first, innermost
				// first, with the outer parents after them. For example, with 3 outer parents the
				// array has 12 slots: 0 to 8 are the template through viewCell, and 9 to 11 are
				// the copied outer parents. Because FindStaticResource returns the first match, a
				// key found nearer wins.
				var itemTemplateLoader = new ee { root = root };
				var itemTemplate = new DataTemplate(itemTemplateLoader.LoadDataTemplate);
				var itemTemplateParents = new object[parentValues.Length + 9];
				System.Array.Copy(parentValues, 0, itemTemplateParents, 9, parentValues.Length);
				itemTemplateParents[0] = itemTemplate;
				itemTemplateParents[1] = participantList;
				itemTemplateParents[2] = contentGrid;
				itemTemplateParents[3] = leagueGrid;
				itemTemplateParents[4] = cardGrid;
				itemTemplateParents[5] = frame;
				itemTemplateParents[6] = contentView;
				itemTemplateParents[7] = scrollView;
				itemTemplateParents[8] = viewCell;
				itemTemplateLoader.parentValues = itemTemplateParents;
				// The template is assigned only after its loader has the parents array, so rows
				// created from it can resolve resources.
				participantList.ItemTemplate = itemTemplate;
				contentGrid.Children.Add(participantList);

				Grid.SetRow(textBelowLeague, 4);
				textBelowLeague.HorizontalOptions = LayoutOptions.StartAndExpand;
				textBelowLeague.VerticalOptions = LayoutOptions.Center;
				textBelowLeague.SetBinding(Label.TextProperty, new Binding("Data.TextForBelowLeague"));
				contentGrid.Children.Add(textBelowLeague);

				leagueGrid.Children.Add(contentGrid);
				cardGrid.Children.Add(leagueGrid);

				// Each arrow is a 20 by 40 label in one of cardGrid's side columns, with a
				// translucent dark background, and it calls the given root handler when tapped.
				void AddNavigationLabel(string visibilityPath, int column, string text, LayoutOptions horizontalOptions, System.EventHandler tapped) {
					var label = new Label();
					label.SetBinding(VisualElement.IsVisibleProperty, new Binding(visibilityPath));
					Grid.SetColumn(label, column);
					label.Text = text;
					label.FontFamily = "Segoe MDL2 Assets";
					label.FontSize = Device.GetNamedSize(NamedSize.Large, typeof(Label));
					label.VerticalTextAlignment = TextAlignment.Center;
					label.HorizontalTextAlignment = TextAlignment.Center;
					label.TextColor = Color.White;
					label.BackgroundColor = Color.FromRgba(0, 0, 0, 128);
					label.WidthRequest = 20.0;
					label.HeightRequest = 40.0;
					label.HorizontalOptions = horizontalOptions;
					label.VerticalOptions = LayoutOptions.Center;
					var tapGesture = new TapGestureRecognizer();
					tapGesture.Tapped += tapped;
					label.GestureRecognizers.Add(tapGesture);
					cardGrid.Children.Add(label);
				}

				// These visibility paths have no Data. prefix, unlike the other bindings, so they
				// resolve directly on the cell's binding context.
				AddNavigationLabel("IsLeaguePreviousVisible", 0, "<", LayoutOptions.Start, root.LeaguePrevious_Clicked);
				AddNavigationLabel("IsLeagueNextVisible", 2, ">", LayoutOptions.End, root.LeagueNext_Clicked);

				// The elements are nested from the innermost outward, and the ViewCell is returned
				// as the template's content.
				frame.Content = cardGrid;
				contentView.Content = frame;
				scrollView.Content = contentView;
				viewCell.View = scrollView;
				return viewCell;
			}

			private object FindStaticResource(string key) {
				// Providers are searched in array order and skipped unless their resources have
				// been created. A key missing from every parent falls through to the application's
				// resources.
				foreach (var parent in parentValues) {
					if (parent is IResourcesProvider provider && provider.IsResourcesCreated && provider.Resources.TryGetValue(key, out var value)) {
						return value;
					}
				}
				if (Application.Current is IResourcesProvider application && application.IsResourcesCreated && application.Resources.TryGetValue(key, out var applicationValue)) {
					return applicationValue;
				}
				throw new KeyNotFoundException("StaticResource not found for key " + key);
			}
		}
    }
}
