using FendaRex.Elnovia.Helpers;
#if FOREIGN // foreign: consultant grid of another program, whose classes no file here holds
using FendaRex.Elnovia.Services;
using FendaRex.Elnovia.ViewModels;
#endif
using CarouselView.FormsPlugin.Abstractions;
using Rg.Plugins.Popup.Services;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace FendaRex.Elnovia.Pages
{
    //[XamlCompilation(XamlCompilationOptions.Compile)] one is on HomePage.CmsMessageTemplates
    public partial class HomePage : ContentPage
    {
#if FOREIGN // foreign: consultant grid (ConfigurationService, TableGrid, HomeViewModel: another program's); HomePage.xaml.cs has the one constructor
        public HomePage()
        {
            InitializeComponent();

            BindingContext = new HomeViewModel();
            AssignGridColumnDefinitions();            
        }

        /// <summary>
        /// When the consultant expertise mapping has exactly two entries, TableGrid moves to column
        /// 1 and spans two columns; with any other count it keeps the position set in XAML.
        /// </summary>
        private void AssignGridColumnDefinitions()
        {
            if (ConfigurationService.GetConsultantExpertiseMapping().Count == 2)
            {
                Grid.SetColumnSpan(TableGrid, 2);
                Grid.SetColumn(TableGrid, 1);
            }
        }
#endif

        /// <summary>
        /// Looks up the key in the page's resources first, then in the application's resources, and
        /// returns null when neither has it.
        /// </summary>
        private object GetStaticResource(string key)
        {
            if (Resources != null && Resources.TryGetValue(key, out var value))
            {
                return value;
            }

            if (Application.Current?.Resources != null && Application.Current.Resources.TryGetValue(key, out value))
            {
                return value;
            }

            return null;
        }

        /// <summary>
        /// Builds the league card: the title, the text above, the coloured header, the participant
        /// list and the text below, stacked in rows 0 to 4, with the previous and next arrows in
        /// 20-unit columns on either side.
        /// </summary>
        private ViewCell CreateLeagueCell()
        {
            // GetStaticResource returns null for a missing key, so this cast leaves the label with
            // no style rather than throwing.
            var leagueTitleLabel = new Label
            {
                Style = (Style)GetStaticResource("hubComponentTitleLabelStyle"),
                Text = "League"
            };
            Grid.SetRow(leagueTitleLabel, 0);

            var textAboveLeagueLabel = new Label
            {
                HorizontalOptions = LayoutOptions.StartAndExpand,
                VerticalOptions = LayoutOptions.Center
            };
            textAboveLeagueLabel.SetBinding(Label.TextProperty, "Data.TextForAboveLeague");
            Grid.SetRow(textAboveLeagueLabel, 1);

            var rankHeaderLabel = new Label
            {
                HorizontalOptions = LayoutOptions.Center,
                VerticalOptions = LayoutOptions.Center,
                Style = (Style)GetStaticResource("listHeaderLabelStyle"),
                Text = "Rank"
            };
            Grid.SetColumn(rankHeaderLabel, 0);

            var participantHeaderLabel = new Label
            {
                HorizontalOptions = LayoutOptions.Center,
                VerticalOptions = LayoutOptions.Center,
                Style = (Style)GetStaticResource("listHeaderLabelStyle"),
                Text = "Participant"
            };
            Grid.SetColumn(participantHeaderLabel, 1);

            var resultHeaderLabel = new Label
            {
                HorizontalOptions = LayoutOptions.Center,
                VerticalOptions = LayoutOptions.Center,
                Style = (Style)GetStaticResource("listHeaderLabelStyle"),
                Text = "Result"
            };
            Grid.SetColumn(resultHeaderLabel, 2);

            // The cast to Color unboxes the resource, so a missing "primaryColor" throws here,
            // unlike the Style casts above.
            var headerGrid = new Grid
            {
                BackgroundColor = (Color)GetStaticResource("primaryColor"),
                ColumnDefinitions =
                {
                    new ColumnDefinition { Width = new GridLength(.2, GridUnitType.Star) },
                    new ColumnDefinition { Width = new GridLength(.6, GridUnitType.Star) },
                    new ColumnDefinition { Width = new GridLength(.2, GridUnitType.Star) }
                }
            };
            headerGrid.Children.Add(rankHeaderLabel);
            headerGrid.Children.Add(participantHeaderLabel);
            headerGrid.Children.Add(resultHeaderLabel);
            Grid.SetRow(headerGrid, 2);

            // RecycleElement reuses the cells made by CreateLeagueParticipantCell, so those cells
            // must take all per-row content from bindings and keep no state of their own.
            var participantList = new ListView(ListViewCachingStrategy.RecycleElement)
            {
                StyleId = "ParticipantList",
                Margin = new Thickness(0),
                VerticalOptions = LayoutOptions.StartAndExpand,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                RowHeight = 50,
                SeparatorVisibility = SeparatorVisibility.None,
                ItemTemplate = new DataTemplate(CreateLeagueParticipantCell)
            };
            participantList.SetBinding(ListView.ItemsSourceProperty, "Data.Items");
            // Clears each selection so that rows do not stay highlighted and tapping the same row
            // again raises ItemSelected again.
            participantList.ItemSelected += ClearListItemSelection;
            Grid.SetRow(participantList, 3);

            var textBelowLeagueLabel = new Label
            {
                HorizontalOptions = LayoutOptions.StartAndExpand,
                VerticalOptions = LayoutOptions.Center
            };
            textBelowLeagueLabel.SetBinding(Label.TextProperty, "Data.TextForBelowLeague");
            Grid.SetRow(textBelowLeagueLabel, 4);

            var leagueGrid = new Grid
            {
                RowDefinitions =
                {
                    new RowDefinition { Height = GridLength.Auto },
                    new RowDefinition { Height = GridLength.Auto },
                    new RowDefinition { Height = GridLength.Auto },
                    new RowDefinition { Height = GridLength.Star },
                    new RowDefinition { Height = GridLength.Auto }
                }
            };
            leagueGrid.Children.Add(leagueTitleLabel);
            leagueGrid.Children.Add(textAboveLeagueLabel);
            leagueGrid.Children.Add(headerGrid);
            leagueGrid.Children.Add(participantList);
            leagueGrid.Children.Add(textBelowLeagueLabel);
            Grid.SetRow(leagueGrid, 0);

            // Row 1 of contentGrid is declared but nothing is placed in it, so it stays auto-sized
            // and takes no height while empty.
            var contentGrid = new Grid
            {
                RowDefinitions =
                {
                    new RowDefinition { Height = GridLength.Star },
                    new RowDefinition { Height = GridLength.Auto }
                }
            };
            contentGrid.Children.Add(leagueGrid);
            Grid.SetColumn(contentGrid, 1);

            var previousLabel = new Label
            {
                Text = "<",
                FontFamily = "Segoe MDL2 Assets",
                FontSize = Device.GetNamedSize(NamedSize.Large, typeof(Label)),
                VerticalTextAlignment = TextAlignment.Center,
                HorizontalTextAlignment = TextAlignment.Center,
                TextColor = Color.White,
                BackgroundColor = new Color(0, 0, 0, 0.501960813999176),
                WidthRequest = 20,
                HeightRequest = 40,
                HorizontalOptions = LayoutOptions.Start,
                VerticalOptions = LayoutOptions.Center
            };
            // The view model decides whether each arrow shows, so the first league hides "<" and
            // the last hides ">" only if it sets these flags that way.
            previousLabel.SetBinding(IsVisibleProperty, "IsLeaguePreviousVisible");
            Grid.SetColumn(previousLabel, 0);
            var previousTap = new TapGestureRecognizer();
            previousTap.Tapped += LeaguePrevious_Clicked;
            previousLabel.GestureRecognizers.Add(previousTap);

            var nextLabel = new Label
            {
                Text = ">",
                FontFamily = "Segoe MDL2 Assets",
                FontSize = Device.GetNamedSize(NamedSize.Large, typeof(Label)),
                VerticalTextAlignment = TextAlignment.Center,
                HorizontalTextAlignment = TextAlignment.Center,
                TextColor = Color.White,
                BackgroundColor = new Color(0, 0, 0, 0.501960813999176),
                WidthRequest = 20,
                HeightRequest = 40,
                HorizontalOptions = LayoutOptions.End,
                VerticalOptions = LayoutOptions.Center
            };
            nextLabel.SetBinding(IsVisibleProperty, "IsLeagueNextVisible");
            Grid.SetColumn(nextLabel, 2);
            var nextTap = new TapGestureRecognizer();
            nextTap.Tapped += LeagueNext_Clicked;
            nextLabel.GestureRecognizers.Add(nextTap);

            // The side columns are fixed at 20 units for the arrows and the star column gives the
            // rest to the content. ColumnSpacing of 1 leaves a one-unit gap between the columns.
            var cardGrid = new Grid
            {
                ColumnSpacing = 1,
                ColumnDefinitions =
                {
                    new ColumnDefinition { Width = new GridLength(20) },
                    new ColumnDefinition { Width = GridLength.Star },
                    new ColumnDefinition { Width = new GridLength(20) }
                }
            };
            cardGrid.Children.Add(contentGrid);
            cardGrid.Children.Add(previousLabel);
            cardGrid.Children.Add(nextLabel);

            var frame = new Frame
            {
                HasShadow = true,
                Content = cardGrid
            };

            // The 2-unit padding leaves room around the frame so its shadow is not clipped at the
            // cell edges.
            var container = new ContentView
            {
                Padding = new Thickness(2),
                Content = frame
            };

            return new ViewCell { View = container };
        }
    }
}
