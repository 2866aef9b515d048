/*
 * Builds the home page's Goal Quest card in code and handles its navigation. The constructor
 * resolves the page's view model from the FreshMvvm container, then sets control visibility from
 * the promotions control and two app-setting flags. The tap and selection handlers push detail
 * pages only when the matching setting equals "1". The nested eh class builds a list cell holding
 * the card. The card has a rewards list bound to RewardsData.Rewards and a percentage view bound
 * to GoalPercentage. Its resources are looked up through the enclosing elements, then the page,
 * then the application.
 */
using FendaRex.Elnovia.BusinessObjects;
using FendaRex.Elnovia.Helpers;
using FendaRex.Elnovia.Models;
using FendaRex.Elnovia.Pages.Transactions;
using FendaRex.Elnovia.ViewModels;
using FreshMvvm;
using System;
using System.Data.SqlTypes;
using Xamarin.Forms;
using Xamarin.Forms.Internals;
using Xamarin.Forms.Xaml;
using XF.GoalQuest.Model;
using XSocialMedia;

namespace FendaRex.Elnovia.Pages
{
    public partial class HomePage : ContentPage
    {
        /// <summary>
        /// Hides the inherited property with a typed, read-only view. The cast throws if
        /// base.BindingContext holds any other type.
        /// </summary>
        new HomePageViewModel BindingContext => (HomePageViewModel)base.BindingContext;

        public HomePage()
        {
            InitializeComponent();

            // Assigned through base because the typed property above has no setter.
            base.BindingContext = FreshIOC.Container.Resolve<HomePageViewModel>();

            // AdsLoc copies zItPromotions' visibility only once, at construction. Scale 0 shrinks
            // it out of sight, and disabling it stops input.
            if (zItPromotions.IsVisible == true)
            {
                AdsLoc.IsEnabled = true;
                AdsLoc.Scale = 1;
            }
            else
            {
                AdsLoc.IsEnabled = false;
                AdsLoc.Scale = 0;
            }



            // Shown when either setting is exactly "1". Any other value, including null, hides the
            // status area.
            StatusControlLayout.IsVisible = AppSettings.Getmultilevel() == "1" || AppSettings.GetGoalQuest() == "1";

        }

        protected override void OnAppearing()
        {
            base.OnAppearing();
        }


        private void GoalQuestList_ItemSelected(object sender, SelectedItemChangedEventArgs e)
        {

            var tappedItem = e.SelectedItem as RewardsRecords;
            if (tappedItem != null)
            {
                if (tappedItem.Rewards != null)
                {

                    Navigation.PushAsync(new RCBGQrewards(tappedItem));

                    // Clearing the selection lets the same row be tapped again. The resulting
                    // ItemSelected event with a null item is ignored above.
                    GoalQuestList.SelectedItem = null;
                }
            }
        }

        void Handle_Tapped(object sender, System.EventArgs e)



        {

            // Only the value "1" pushes PerformanceView. Null and every other value leave the page
            // unchanged.
            if(AppSettings.Getmultilevel() != null)
            {
                if (AppSettings.Getmultilevel() == "1")
                {
                    Navigation.PushAsync(new PerformanceView(true));
                }
            }
        }

        private void MyAwardsListComponentTapped(object sender, EventArgs e)
        {
            // As above, only "1" from GetGoalQuest opens the awards page.
            if (AppSettings.GetGoalQuest() != null)
            {
                if (AppSettings.GetGoalQuest() == "1")
                {
                    Navigation.PushAsync(new RCBGQmyaward());

                    return;
                }
            }
        }

        private sealed partial class eh
        {
            /// <summary>
            /// Each call builds a fresh cell. The cell gets its own NameScope so the list can be
            /// registered under the name GoalQuestList within it.
            /// </summary>
            internal object LoadDataTemplate()
            {
                var cell = new ViewCell();
                var nameScope = new NameScope();
                NameScope.SetNameScope(cell, nameScope);

                var cardView = new ContentView { Padding = new Thickness(2) };
                var frame = new Frame { HasShadow = true };
                var cardGrid = new Grid();

                var goalQuestGrid = new Grid();
                // The two 20-unit side columns frame the star column. The component grid goes into
                // column 1.
                goalQuestGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(20) });
                goalQuestGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });
                goalQuestGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(20) });

                var componentGrid = new Grid();
                Grid.SetColumn(componentGrid, 1);
                componentGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
                componentGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
                componentGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Star });

                var componentTap = new TapGestureRecognizer();
                // Taps and selections inside the cell run the page's own handlers through root.
                componentTap.Tapped += root.MyAwardsListComponentTapped;
                componentGrid.GestureRecognizers.Add(componentTap);

                var titleLabel = new Label();
                Grid.SetRow(titleLabel, 0);
                titleLabel.Style = (Style)FindResource("hubComponentTitleLabelStyle");
                titleLabel.Text = "Goal Quest";
                componentGrid.Children.Add(titleLabel);

                var headerGrid = new Grid();
                // The header and the list share the ListViewStatus binding, so they show and hide
                // together.
                headerGrid.SetBinding(VisualElement.IsVisibleProperty, "ListViewStatus");
                Grid.SetRow(headerGrid, 1);
                headerGrid.BackgroundColor = (Color)FindResource("primaryColor");
                // The 1:2:1 star widths give Target half the row. At 300 units wide, the columns
                // are 75, 150 and 75.
                headerGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(1, GridUnitType.Star) });
                headerGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(2, GridUnitType.Star) });
                headerGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(1, GridUnitType.Star) });

                // FindResource returns null for a missing key, and the Style cast accepts null, so
                // the label then keeps its default look.
                Label CreateHeaderLabel(int column, string text)
                {
                    var label = new Label
                    {
                        HorizontalOptions = LayoutOptions.Center,
                        VerticalOptions = LayoutOptions.Center
                    };
                    Grid.SetColumn(label, column);
                    label.Style = (Style)FindResource("listHeaderLabelStyle");
                    label.Text = text;
                    return label;
                }

                headerGrid.Children.Add(CreateHeaderLabel(0, "Target Level"));
                headerGrid.Children.Add(CreateHeaderLabel(1, "Target"));
                headerGrid.Children.Add(CreateHeaderLabel(2, "Points"));
                componentGrid.Children.Add(headerGrid);

                var goalQuestList = new ListView(ListViewCachingStrategy.RecycleElement);
                nameScope.RegisterName("GoalQuestList", goalQuestList);
                // The StyleId takes the registered name only when none is already set.
                if (goalQuestList.StyleId == null)
                {
                    goalQuestList.StyleId = "GoalQuestList";
                }
                Grid.SetRow(goalQuestList, 2);
                goalQuestList.Margin = new Thickness(0);
                goalQuestList.VerticalOptions = LayoutOptions.StartAndExpand;
                goalQuestList.HorizontalOptions = LayoutOptions.FillAndExpand;
                goalQuestList.RowHeight = 50;
                goalQuestList.SeparatorVisibility = SeparatorVisibility.None;
                goalQuestList.SetBinding(ListView.ItemsSourceProperty, "RewardsData.Rewards");
                goalQuestList.ItemSelected += root.GoalQuestList_ItemSelected;
                goalQuestList.SetBinding(VisualElement.IsVisibleProperty, "ListViewStatus");

                var rewardTemplate = new DataTemplate();
                // The row template's loader gets the same root and a parent chain ordered nearest
                // first: this template, the list, and each enclosing element, followed by this
                // loader's own parentValues.
                var rewardLoader = new ei
                {
                    parentValues = WithParents(rewardTemplate, goalQuestList, componentGrid, goalQuestGrid, cardGrid, frame, cardView, cell),
                    root = root
                };
                ((IDataTemplate)rewardTemplate).LoadTemplate = rewardLoader.LoadDataTemplate;
                goalQuestList.ItemTemplate = rewardTemplate;
                componentGrid.Children.Add(goalQuestList);

                goalQuestGrid.Children.Add(componentGrid);
                cardGrid.Children.Add(goalQuestGrid);

                // The info graphic and the goal-quest grid both sit in cardGrid's single cell, so
                // they overlap. Their bound visibility flags decide which one shows.
                var infoGraphicLayout = new StackLayout();
                infoGraphicLayout.SetBinding(VisualElement.IsVisibleProperty, "InfoGraphicStatus");

                var infoGraphicTitle = new Label();
                infoGraphicTitle.Style = (Style)FindResource("hubComponentTitleLabelStyle");
                infoGraphicTitle.Text = "Goal Quest";
                infoGraphicLayout.Children.Add(infoGraphicTitle);

                var percentGrid = new Grid();
                var percentLabel = new Label
                {
                    VerticalOptions = LayoutOptions.Center,
                    HorizontalOptions = LayoutOptions.Center
                };
                // The format string comes from the formatPercent resource and is applied to
                // GoalPercentage.
                percentLabel.SetBinding(Label.TextProperty, new Binding("GoalPercentage", stringFormat: (string)FindResource("formatPercent")));
                percentLabel.FontAttributes = FontAttributes.Bold;
                percentGrid.Children.Add(percentLabel);
                infoGraphicLayout.Children.Add(percentGrid);

                cardGrid.Children.Add(infoGraphicLayout);

                // Assembled from the inside out: grid into frame, frame into padded view, view
                // into cell.
                frame.Content = cardGrid;
                cardView.Content = frame;
                cell.View = cardView;
                return cell;
            }

            /// <summary>
            /// Puts the given elements before the inherited parents, keeping the nearest first. For
            /// example, 8 elements and 3 parentValues give 11 slots: the elements fill slots 0 to 7
            /// and the parents fill slots 8 to 10.
            /// </summary>
            private object[] WithParents(params object[] elements)
            {
                var values = new object[elements.Length + parentValues.Length];
                elements.CopyTo(values, 0);
                parentValues.CopyTo(values, elements.Length);
                return values;
            }

            /// <summary>
            /// Searches parentValues in order and returns the value from the first VisualElement
            /// whose Resources has the key. Entries that are not visual elements, such as
            /// templates, are skipped. It then tries the root page, then the current application,
            /// and returns null if none has the key.
            /// </summary>
            private object FindResource(string key)
            {
                object value;
                foreach (var parent in parentValues)
                {
                    if (parent is VisualElement element && element.Resources != null && element.Resources.TryGetValue(key, out value))
                    {
                        return value;
                    }
                }
                if (root.Resources != null && root.Resources.TryGetValue(key, out value))
                {
                    return value;
                }
                if (Application.Current?.Resources != null && Application.Current.Resources.TryGetValue(key, out value))
                {
                    return value;
                }
                return null;
            }
        }
    }



}
