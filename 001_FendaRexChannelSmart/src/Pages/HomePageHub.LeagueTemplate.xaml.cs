/*
 * Builds in code the list cell for the hub page's league table. The cell is a horizontally
 * scrolling, shadowed frame holding a title, bound text above and below, a header row whose column
 * widths follow bound flags through a converter, and a recycling list of participants. Most
 * binding paths start with "Data.", but the two arrow visibility bindings do not, so the cell's
 * binding context must expose Data as well as IsLeaguePreviousVisible and IsLeagueNextVisible.
 * Arrow taps go to LeaguePrevious_Clicked or LeagueNext_Clicked, row selection goes to
 * ClearListItemSelection, and rows come from LoadParticipantTemplate.
 */
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using FendaRex.Elnovia.PageModels;
using FendaRex.Elnovia.Helpers;
using Xamarin.Forms.Internals;

namespace FendaRex.Elnovia.Pages
{
    public partial class HomePageHub : ContentPage
    {
        /// <summary>
        /// The object return type matches the Func&lt;object&gt; factory shape that DataTemplate
        /// accepts. Each call builds a new view tree, so no view is shared between cells.
        /// </summary>
        object LoadDataTemplate()
        {
            // Page resources win; a key absent there falls through to the application dictionary's
            // indexer, which throws if the key is missing there as well.
            object FindResource(string key) =>
                Resources.TryGetValue(key, out var value) ? value : Application.Current.Resources[key];

            var leagueParticipantListViewCell = new ViewCell();
            // Giving each cell its own name scope lets the RegisterName call below use the fixed
            // name "ParticipantList" without clashing with other cells built from this template.
            INameScope leagueNameScope = new NameScope();
            NameScope.SetNameScope(leagueParticipantListViewCell, leagueNameScope);

            var leagueParticipantListScrollView = new ScrollView { Orientation = ScrollOrientation.Horizontal };
            var leagueContentView = new ContentView { Padding = new Thickness(2) };
            var leagueGridMainFrame = new Frame
            {
                HasShadow = true,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.Center
            };

            // The outer columns are 20-unit gutters for the previous and next arrows, whose
            // WidthRequest is also 20. The auto-sized middle column holds the table.
            var leagueMainGrid = new Grid { ColumnSpacing = 1 };
            leagueMainGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(20) });
            leagueMainGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Auto });
            leagueMainGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(20) });

            var leagueContainerGrid = new Grid();
            Grid.SetColumn(leagueContainerGrid, 1);
            leagueContainerGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
            leagueContainerGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });

            // Rows top to bottom are title, text above, header, participant list and text below.
            // The star row gives the list whatever height the auto rows leave.
            var leagueGrid = new Grid();
            Grid.SetRow(leagueGrid, 0);
            leagueGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
            leagueGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
            leagueGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
            leagueGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Star });
            leagueGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
            leagueGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Auto });

            var leagueTitleLabel = new Label
            {
                Style = (Style)FindResource("hubComponentTitleLabelStyle"),
                Text = "League"
            };
            Grid.SetRow(leagueTitleLabel, 0);
            leagueGrid.Children.Add(leagueTitleLabel);

            var leagueAboveLabel = new Label
            {
                HorizontalOptions = LayoutOptions.StartAndExpand,
                VerticalOptions = LayoutOptions.Center
            };
            Grid.SetRow(leagueAboveLabel, 1);
            leagueAboveLabel.SetBinding(Label.TextProperty, new Binding("Data.TextForAboveLeague"));
            leagueGrid.Children.Add(leagueAboveLabel);

            // The resource must be a Color, since the direct cast fails on any other type.
            var leagueHeaderGrid = new Grid { BackgroundColor = (Color)FindResource("primaryColor") };
            Grid.SetRow(leagueHeaderGrid, 2);

            var widthConverter = (IValueConverter)FindResource("widthConverter");
            // Each bound column turns a Data flag into a width through widthConverter, so the
            // converter must yield a GridLength for the binding to take effect.
            ColumnDefinition BoundColumn(string path)
            {
                var column = new ColumnDefinition();
                column.SetBinding(ColumnDefinition.WidthProperty, new Binding(path, BindingMode.OneWay, widthConverter));
                return column;
            }

            leagueHeaderGrid.ColumnDefinitions.Add(BoundColumn("Data.ShowRank"));
            // The participant column is fixed at 20 star. It takes the width left after the bound
            // columns, shared in proportion with any star widths the converter returns.
            leagueHeaderGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(20, GridUnitType.Star) });
            leagueHeaderGrid.ColumnDefinitions.Add(BoundColumn("Data.ShowResult"));
            leagueHeaderGrid.ColumnDefinitions.Add(BoundColumn("Data.ShowJobRoleColumn"));
            leagueHeaderGrid.ColumnDefinitions.Add(BoundColumn("Data.ShowOrganisationNameColumn"));
            leagueHeaderGrid.ColumnDefinitions.Add(BoundColumn("Data.ShowOrganisationCodeColumn"));
            leagueHeaderGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });

            var listHeaderLabelStyle = (Style)FindResource("listHeaderLabelStyle");
            void AddHeaderLabel(int column, LayoutOptions horizontalOptions, string path)
            {
                var headerLabel = new Label
                {
                    HorizontalOptions = horizontalOptions,
                    VerticalOptions = LayoutOptions.Center,
                    Style = listHeaderLabelStyle
                };
                Grid.SetColumn(headerLabel, column);
                Grid.SetRow(headerLabel, 0);
                headerLabel.SetBinding(Label.TextProperty, new Binding(path, BindingMode.OneWay));
                leagueHeaderGrid.Children.Add(headerLabel);
            }

            // These column indexes must match the order of the column definitions above: rank,
            // participant, result, role, organisation name, organisation code. Only rank is
            // centred.
            AddHeaderLabel(0, LayoutOptions.Center, "Data.LeagueRank");
            AddHeaderLabel(1, LayoutOptions.Start, "Data.LeagueParticipant");
            AddHeaderLabel(2, LayoutOptions.Start, "Data.LeagueResult");
            AddHeaderLabel(3, LayoutOptions.Start, "Data.LeagueRole");
            AddHeaderLabel(4, LayoutOptions.Start, "Data.LeagueOrgName");
            AddHeaderLabel(5, LayoutOptions.Start, "Data.LeagueOrgCode");
            leagueGrid.Children.Add(leagueHeaderGrid);

            // RecycleElement reuses row views while scrolling, so rows built by
            // LoadParticipantTemplate must take all their state from bindings. Every row is 50
            // units tall.
            var leagueParticipantList = new ListView(ListViewCachingStrategy.RecycleElement)
            {
                StyleId = "ParticipantList",
                Margin = new Thickness(0),
                VerticalOptions = LayoutOptions.StartAndExpand,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                RowHeight = 50,
                SeparatorVisibility = SeparatorVisibility.None
            };
            // Registering the list makes it retrievable by name within this cell's own scope.
            leagueNameScope.RegisterName("ParticipantList", leagueParticipantList);
            Grid.SetRow(leagueParticipantList, 3);
            leagueParticipantList.SetBinding(ListView.ItemsSourceProperty, new Binding("Data.Items"));
            // Every selection in the list is passed to ClearListItemSelection.
            leagueParticipantList.ItemSelected += ClearListItemSelection;
            leagueParticipantList.ItemTemplate = new DataTemplate(LoadParticipantTemplate);
            leagueGrid.Children.Add(leagueParticipantList);

            var leagueBelowLabel = new Label
            {
                HorizontalOptions = LayoutOptions.StartAndExpand,
                VerticalOptions = LayoutOptions.Center
            };
            Grid.SetRow(leagueBelowLabel, 4);
            leagueBelowLabel.SetBinding(Label.TextProperty, new Binding("Data.TextForBelowLeague"));
            leagueGrid.Children.Add(leagueBelowLabel);

            leagueContainerGrid.Children.Add(leagueGrid);
            leagueMainGrid.Children.Add(leagueContainerGrid);

            // Builds a 20 by 40 white-on-semi-transparent-black arrow for a gutter column. Its
            // visibility is bound to visiblePath, and its tap recognizer calls the given handler.
            Label ArrowLabel(string visiblePath, int column, string text, LayoutOptions horizontalOptions, EventHandler tapped)
            {
                var arrowLabel = new Label();
                // These paths have no "Data." prefix, so they resolve on the cell's binding
                // context itself rather than on its Data object.
                arrowLabel.SetBinding(VisualElement.IsVisibleProperty, new Binding(visiblePath));
                Grid.SetColumn(arrowLabel, column);
                arrowLabel.Text = text;
                arrowLabel.FontFamily = "Segoe MDL2 Assets";
                arrowLabel.FontSize = Device.GetNamedSize(NamedSize.Large, typeof(Label));
                arrowLabel.VerticalTextAlignment = TextAlignment.Center;
                arrowLabel.HorizontalTextAlignment = TextAlignment.Center;
                arrowLabel.TextColor = Color.White;
                arrowLabel.BackgroundColor = new Xamarin.Forms.Color (0, 0, 0, 0.5019608139991761);
                arrowLabel.WidthRequest = 20;
                arrowLabel.HeightRequest = 40;
                arrowLabel.HorizontalOptions = horizontalOptions;
                arrowLabel.VerticalOptions = LayoutOptions.Center;
                // Each cell gets a new recognizer, so every arrow in every cell raises the same
                // page handler.
                var arrowGestureRecognizer = new TapGestureRecognizer();
                arrowGestureRecognizer.Tapped += tapped;
                arrowLabel.GestureRecognizers.Add(arrowGestureRecognizer);
                return arrowLabel;
            }

            var leaguePreviousLabel = ArrowLabel("IsLeaguePreviousVisible", 0, "<", LayoutOptions.Start, LeaguePrevious_Clicked);
            leagueMainGrid.Children.Add(leaguePreviousLabel);
            var leagueNextLabel = ArrowLabel("IsLeagueNextVisible", 2, ">", LayoutOptions.End, LeagueNext_Clicked);
            leagueMainGrid.Children.Add(leagueNextLabel);

            // The views are nested from the inside out: grid into frame, frame into a 2-unit
            // padded content view, then into the horizontal scroll view so a table wider than the
            // screen scrolls sideways, and finally into the cell.
            leagueGridMainFrame.Content = leagueMainGrid;
            leagueContentView.Content = leagueGridMainFrame;
            leagueParticipantListScrollView.Content = leagueContentView;
            leagueParticipantListViewCell.View = leagueParticipantListScrollView;
            return leagueParticipantListViewCell;
        }
    }
}
