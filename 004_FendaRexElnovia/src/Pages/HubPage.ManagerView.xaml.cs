/*
 * Builds the hub page's manager view card in code and connects the page to its page model. The
 * constructor resolves HubPageModel from the FreshIOC container, and OnAppearing hands
 * initialization to that model each time the page shows. LoadManagerViewTemplate builds a ViewCell
 * with two alternative sections. Their visibility, heights, counts and list sources all come from
 * bindings on the cell's binding context, so the card holds no data of its own. Small helpers
 * create the bound participant lists, the colored title rows and the bordered count rows, and look
 * up styles and colors in page resources before application resources.
 */
using System;
using FendaRex.Elnovia.Helpers;
using FreshMvvm;
using Microcharts;
using Microcharts.Forms;
using Newtonsoft.Json;
using SkiaSharp;
using Xamarin.Forms;
using Xamarin.Forms.Internals;
using Xamarin.Forms.Xaml;

namespace FendaRex.Elnovia.Pages
{
    public partial class HubPage : ContentPage
    {
        /// <summary>
        /// Assigned once in the constructor; OnAppearing depends on it being resolved before the
        /// page first shows.
        /// </summary>
        private HubPageModel pageModel;

        public HubPage()
        {
            InitializeComponent();
            // Hides the navigation bar that a NavigationPage host would otherwise draw above this
            // page.
            NavigationPage.SetHasNavigationBar((Page)this, false);
            AssignComponentTemplates();

            this.pageModel = FreshIOC.Container.Resolve<HubPageModel>();
        }

        protected override void OnAppearing()
        {
            // Runs on every appearance, not only the first, so the model re-initializes whenever
            // the user returns to the page.
            this.pageModel.InitializeOnAppearing();
        }

        /// <summary>
        /// Nulls the selection on all three goal lists, so a tapped row in any of them does not
        /// stay highlighted.
        /// </summary>
        public async void ClearGoalQuestListsSelection(object sender, SelectedItemChangedEventArgs e)
        {
            lstGQselectionList.SelectedItem = null;
            lstGQselectionList2.SelectedItem = null;
            lstGQProgressList.SelectedItem = null;
        }

        // Manager view card: target selection while the period is live, achievement once it has ended.
        private object LoadManagerViewTemplate()
        {
            // Resources are looked up once per built cell; the casts fail if a key holds a value
            // of another type.
            var titleStyle = (Style)FindManagerViewResource("hubComponentTitleLabelStyle");
            var booleanInverter = (IValueConverter)FindManagerViewResource("booleanInverter");
            var separatorColor = (Color)FindManagerViewResource("primaryColor");
            // A fresh scope per cell, so building the template for several cells never registers
            // the same name twice in one scope.
            INameScope nameScope = new NameScope();

            // Zero spacing keeps the title and the two sections flush against each other.
            var managerView = new StackLayout { Spacing = 0 };
            managerView.Children.Add(new Label
            {
                HorizontalOptions = LayoutOptions.Center,
                HorizontalTextAlignment = TextAlignment.Center,
                Style = titleStyle,
                Text = "Manager View"
            });

            // Selection period live
            var selectTarget = new StackLayout { VerticalOptions = LayoutOptions.Start };
            // Shown while CanSelectTarget is true; the ended section binds the same property
            // through the inverter, so only one of the two sections shows at a time.
            selectTarget.SetBinding(VisualElement.IsVisibleProperty, "CanSelectTarget");
            // The height comes from the binding context rather than from measuring the nested
            // lists.
            selectTarget.SetBinding(VisualElement.HeightRequestProperty, "HeightForSelectTarget");

            var selectionPeriodLive = new StackLayout { VerticalOptions = LayoutOptions.Start };

            var selectionSummary = new StackLayout { Padding = new Thickness(5) };
            selectionSummary.Children.Add(new Label
            {
                HorizontalOptions = LayoutOptions.Start,
                HorizontalTextAlignment = TextAlignment.Start,
                Style = titleStyle,
                Text = "Summary"
            });
            // The header row and the count frame below both use two equal columns, so each count
            // sits under its caption.
            selectionSummary.Children.Add(CreateTitleGrid(15, "Target Selected Count", "Not Selected Count"));
            selectionSummary.Children.Add(CreateCountFrame("GoalSelectedParticipantCount", "GoalNotSelectedParticipantCount"));
            selectionPeriodLive.Children.Add(selectionSummary);

            // Both selection lists share the same items source; IsMinimumQualifierEnabled picks
            // the visible one, and only the row template and header differ.
            var selectionList = CreateParticipantList("ParticipantsGoalSelection", LoadGoalSelectionWithQualifierTemplate);
            selectionList.SetBinding(VisualElement.IsVisibleProperty, "IsMinimumQualifierEnabled");
            selectionList.Margin = new Thickness(0, 20, 0, 0);
            // A fixed 300-unit height with a ScrollView around it keeps a long participant list
            // from stretching the card.
            selectionList.HeightRequest = 300;
            selectionList.Header = CreateTitleGrid(15, "Name", "Target", "MQ Target");
            selectionPeriodLive.Children.Add(new ScrollView { Content = selectionList });

            var selectionListWithoutQualifier = CreateParticipantList("ParticipantsGoalSelection", LoadGoalSelectionTemplate);
            // The inverted binding shows this list exactly when the qualifier list above is
            // hidden.
            selectionListWithoutQualifier.SetBinding(VisualElement.IsVisibleProperty, "IsMinimumQualifierEnabled", converter: booleanInverter);
            selectionListWithoutQualifier.HeightRequest = 300;
            selectionListWithoutQualifier.Header = CreateTitleGrid(15, "Name", "Target");
            selectionPeriodLive.Children.Add(new ScrollView { Content = selectionListWithoutQualifier });

            selectTarget.Children.Add(selectionPeriodLive);
            managerView.Children.Add(selectTarget);

            // Selection period ended
            var selectTargetOver = new StackLayout { VerticalOptions = LayoutOptions.Start };
            selectTargetOver.SetBinding(VisualElement.IsVisibleProperty, "CanSelectTarget", converter: booleanInverter);
            selectTargetOver.SetBinding(VisualElement.HeightRequestProperty, "HeightForSelectTargetOver");

            var selectionPeriodEnded = new StackLayout { VerticalOptions = LayoutOptions.Start };

            var achievementSummary = new StackLayout { Padding = new Thickness(5) };
            achievementSummary.Children.Add(new Label
            {
                HorizontalOptions = LayoutOptions.Start,
                HorizontalTextAlignment = TextAlignment.Start,
                Style = titleStyle,
                Text = "Summary"
            });

            // A horizontal row reading "You Earned", the bound points value in bold, then
            // "Points".
            var earnedPoints = new StackLayout
            {
                Padding = new Thickness(0, 10, 10, 10),
                Orientation = StackOrientation.Horizontal
            };
            earnedPoints.Children.Add(new Label { HorizontalOptions = LayoutOptions.Start, Text = "You Earned" });
            var earnedPointsValue = new Label { HorizontalOptions = LayoutOptions.Start, FontAttributes = FontAttributes.Bold };
            earnedPointsValue.SetBinding(Label.TextProperty, "ManagerEarnedPoints");
            earnedPoints.Children.Add(earnedPointsValue);
            earnedPoints.Children.Add(new Label { HorizontalOptions = LayoutOptions.Start, Text = "Points" });
            achievementSummary.Children.Add(earnedPoints);

            achievementSummary.Children.Add(CreateTitleGrid(15, "Achieved count", "Not Achieved count"));
            // Binds the achieved and not-achieved counts under the captions added just above.
            achievementSummary.Children.Add(CreateCountFrame("ParticipantsAchivedTargetCount", "ParticipantsNotAchivedTargetCount"));
            selectionPeriodEnded.Children.Add(achievementSummary);

            // The progress variants take their heights from two separate model properties, one per
            // qualifier mode, instead of the fixed 300 used by the selection lists.
            var progressList = CreateParticipantList("ParticipantGoalAchieved", LoadGoalProgressWithQualifierTemplate);
            progressList.SetBinding(VisualElement.IsVisibleProperty, "IsMinimumQualifierEnabled");
            progressList.SetBinding(VisualElement.HeightRequestProperty, "HeightRequestForMQEnabled");
            // Row selections on both progress lists are routed to ClearListItemSelection.
            progressList.ItemSelected += ClearListItemSelection;
            progressList.SeparatorColor = separatorColor;
            // Five columns use font size 12 instead of 15 so the captions fit equal fifths of the
            // width.
            progressList.Header = CreateTitleGrid(12, "Name", "Target", "Achieved", "MQ", "Achieved");
            selectionPeriodEnded.Children.Add(new ScrollView { Content = progressList });

            var progressListWithoutQualifier = CreateParticipantList("ParticipantGoalAchieved", LoadGoalProgressTemplate);
            progressListWithoutQualifier.SetBinding(VisualElement.IsVisibleProperty, "IsMinimumQualifierEnabled", converter: booleanInverter);
            progressListWithoutQualifier.SetBinding(VisualElement.HeightRequestProperty, "HeightRequestForMQDisabled");
            progressListWithoutQualifier.ItemSelected += ClearListItemSelection;
            progressListWithoutQualifier.SeparatorColor = separatorColor;
            progressListWithoutQualifier.Header = CreateTitleGrid(15, "Name", "Target", "Achieved");
            selectionPeriodEnded.Children.Add(new ScrollView { Content = progressListWithoutQualifier });

            selectTargetOver.Children.Add(selectionPeriodEnded);
            managerView.Children.Add(selectTargetOver);

            // The layout is wrapped in a ViewCell because a ListView data template must produce a
            // Cell.
            var cell = new ViewCell
            {
                View = new ContentView { Padding = new Thickness(2), Content = managerView }
            };

            // Attaching the scope to the cell makes the names registered below resolvable from
            // inside this cell only.
            NameScope.SetNameScope(cell, nameScope);
            RegisterManagerViewName(nameScope, "MviewSelectTarget", selectTarget);
            RegisterManagerViewName(nameScope, "GQSelectionPeriodLive", selectionPeriodLive);
            RegisterManagerViewName(nameScope, "lstGQselectionList", selectionList);
            RegisterManagerViewName(nameScope, "lstGQselectionList2", selectionListWithoutQualifier);
            RegisterManagerViewName(nameScope, "MviewSelectTargetover", selectTargetOver);
            RegisterManagerViewName(nameScope, "GQSelectionPeriodEnded", selectionPeriodEnded);
            RegisterManagerViewName(nameScope, "lstGQProgressList", progressList);

            // The return type is object so the method matches the Func<object> factory a
            // DataTemplate accepts.
            return cell;
        }

        private static void RegisterManagerViewName(INameScope nameScope, string name, Element element)
        {
            // Each name may appear only once in the scope passed in.
            nameScope.RegisterName(name, element);
            // An existing StyleId is kept; only an unset one takes the registered name.
            if (element.StyleId == null)
            {
                element.StyleId = name;
            }
        }

        private object FindManagerViewResource(string key)
        {
            // Page-level resources take precedence over application-level ones with the same key.
            if (Resources != null && Resources.TryGetValue(key, out var value))
            {
                return value;
            }
            // The fallback uses the indexer, so a key missing from both dictionaries fails here
            // instead of returning null.
            return Application.Current.Resources[key];
        }

        private static ListView CreateParticipantList(string itemsSourcePath, Func<object> loadItemTemplate)
        {
            // With RetainElement, the loader delegate runs to build a separate cell for each item,
            // and uneven rows let each cell size itself.
            var list = new ListView(ListViewCachingStrategy.RetainElement)
            {
                HasUnevenRows = true,
                VerticalOptions = LayoutOptions.Start,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                Footer = "",
                ItemTemplate = new DataTemplate(loadItemTemplate)
            };
            // The binding path is resolved against whatever binding context the list inherits from
            // the enclosing cell.
            list.SetBinding(ListView.ItemsSourceProperty, itemsSourcePath);
            return list;
        }

        private Grid CreateTitleGrid(double fontSize, params string[] titles)
        {
            var grid = new Grid
            {
                HeightRequest = 35,
                Padding = new Thickness(10),
                BackgroundColor = (Color)FindManagerViewResource("primaryButtonBackgroundColor")
            };
            // A default ColumnDefinition has star width, so n titles give n equal columns; for
            // "Name", "Target" and "MQ Target", each gets a third.
            foreach (var title in titles)
            {
                grid.ColumnDefinitions.Add(new ColumnDefinition());
            }
            // Label i goes into column i of row 0, so the titles appear left to right in argument
            // order.
            for (int column = 0; column < titles.Length; column++)
            {
                var label = CreateGridLabel(column, fontSize);
                label.Text = titles[column];
                grid.Children.Add(label);
            }
            return grid;
        }

        private static Frame CreateCountFrame(string firstCountPath, string secondCountPath)
        {
            var grid = new Grid
            {
                HeightRequest = 35,
                BackgroundColor = Color.White,
                Padding = new Thickness(10)
            };
            // Two equal columns mirror a two-title header grid above, keeping the counts aligned
            // with their captions.
            grid.ColumnDefinitions.Add(new ColumnDefinition());
            grid.ColumnDefinitions.Add(new ColumnDefinition());

            var firstCount = CreateGridLabel(0, 15);
            firstCount.SetBinding(Label.TextProperty, firstCountPath);
            grid.Children.Add(firstCount);

            var secondCount = CreateGridLabel(1, 15);
            secondCount.SetBinding(Label.TextProperty, secondCountPath);
            grid.Children.Add(secondCount);

            // The negative top margin pulls the frame 5 units up against the header grid above it.
            return new Frame
            {
                BorderColor = Color.Gray,
                CornerRadius = 0,
                Margin = new Thickness(0, -5, 0, 0),
                Padding = new Thickness(10),
                Content = grid
            };
        }

        private static Label CreateGridLabel(int column, double fontSize)
        {
            var label = new Label
            {
                HorizontalOptions = LayoutOptions.Center,
                VerticalOptions = LayoutOptions.Center,
                FontSize = fontSize
            };
            // Every label sits in the single row; only the column varies.
            Grid.SetRow(label, 0);
            Grid.SetColumn(label, column);
            return label;
        }
    }
}
