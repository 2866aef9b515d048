/*
 * Builds the claim form page in code as three layers in one root grid cell, shown by the bound
 * flags IsNetworkOpInProgress, IsNetworkOpFailed and IsNetworkOpSuccessful. The data layer stacks
 * the sales list, an empty-result message, a fetch message and an activity indicator, each shown
 * by its own flag. Each sales row comes from the nested loader, whose buttons call the page's
 * claim, challenge and cancel handlers.
 */
using System.ComponentModel;
using FendaRex.Elnovia.Converters;
using Xamarin.Forms;
using Xamarin.Forms.Internals;

namespace FendaRex.Elnovia.Pages
{
    public partial class ClaimFormPage : ContentPage, INotifyPropertyChanged
    {
        private Grid ProgressUI;
        private Grid ErrorUI;
        private Grid DataUI;
        private ListView SalesListView;
        private Grid indicatorLayout;
        private ActivityIndicator indicator;

        /// <summary>
        /// Children go into rootGrid with no row or column set, so all layers share one cell and
        /// later ones draw above earlier ones.
        /// </summary>
        private void InitializeComponent()
        {
            var rootGrid = new Grid();

            ProgressUI = new Grid();
            ErrorUI = new Grid();
            DataUI = new Grid();
            SalesListView = new ListView(ListViewCachingStrategy.RecycleElement);
            indicatorLayout = new Grid();
            indicator = new ActivityIndicator();

            INameScope nameScope = new NameScope();
            NameScope.SetNameScope(this, nameScope);
            nameScope.RegisterName("ProgressUI", ProgressUI);
            nameScope.RegisterName("ErrorUI", ErrorUI);
            nameScope.RegisterName("DataUI", DataUI);
            nameScope.RegisterName("SalesListView", SalesListView);
            nameScope.RegisterName("indicatorLayout", indicatorLayout);
            nameScope.RegisterName("indicator", indicator);

            // page resources
            var resources = new ResourceDictionary();
            Resources = resources;
            resources.Add("ValueToVisibilityConverter", new ValueToVisibilityConverter());
            resources.Add("booleanInverter", new BooleanToInverseBooleanConverter());

            // toolbar
            var settingsItem = new ToolbarItem();
            settingsItem.Icon = "icon_settings.png";
            settingsItem.Activated += ToolbarItem_Activated;
            ToolbarItems.Add(settingsItem);

            // network operation in progress
            ProgressUI.SetBinding(IsVisibleProperty, "IsNetworkOpInProgress");
            ProgressUI.BackgroundColor = new Color(0, 0, 0, 0.3137255);
            ProgressUI.RowDefinitions.Add(new RowDefinition { Height = new GridLength(1, GridUnitType.Star) });
            ProgressUI.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
            ProgressUI.RowDefinitions.Add(new RowDefinition { Height = new GridLength(1, GridUnitType.Star) });

            var fetchingDataLabel = new Label
            {
                HorizontalOptions = LayoutOptions.Center,
                HorizontalTextAlignment = TextAlignment.Center,
                VerticalOptions = LayoutOptions.End,
                VerticalTextAlignment = TextAlignment.End,
                Text = "Fetching data. Please wait.",
                FontSize = 16
            };
            Grid.SetRow(fetchingDataLabel, 0);
            ProgressUI.Children.Add(fetchingDataLabel);

            var progressSpacer = new BoxView
            {
                HorizontalOptions = LayoutOptions.Center,
                VerticalOptions = LayoutOptions.Center,
                HeightRequest = 30,
                Color = Color.Transparent
            };
            Grid.SetRow(progressSpacer, 1);
            ProgressUI.Children.Add(progressSpacer);

            var progressIndicator = new ActivityIndicator
            {
                HorizontalOptions = LayoutOptions.Center,
                VerticalOptions = LayoutOptions.Center,
                IsRunning = true
            };
            Grid.SetRow(progressIndicator, 0);
            Grid.SetRowSpan(progressIndicator, 3);
            ProgressUI.Children.Add(progressIndicator);

            rootGrid.Children.Add(ProgressUI);

            // network operation failed
            ErrorUI.SetBinding(IsVisibleProperty, "IsNetworkOpFailed");
            ErrorUI.RowDefinitions.Add(new RowDefinition { Height = new GridLength(1, GridUnitType.Star) });
            ErrorUI.RowDefinitions.Add(new RowDefinition { Height = new GridLength(1, GridUnitType.Star) });

            var errorLabel = new Label
            {
                HorizontalOptions = LayoutOptions.Center,
                HorizontalTextAlignment = TextAlignment.Center,
                VerticalOptions = LayoutOptions.End,
                VerticalTextAlignment = TextAlignment.End,
                Text = "Sorry, could not fetch data.",
                FontSize = 16
            };
            Grid.SetRow(errorLabel, 0);
            ErrorUI.Children.Add(errorLabel);

            var retryButton = new Button
            {
                HorizontalOptions = LayoutOptions.Center,
                VerticalOptions = LayoutOptions.Start,
                Text = "Retry"
            };
            Grid.SetRow(retryButton, 1);
            retryButton.Clicked += RetryButtonClicked;
            retryButton.Style = (Style)Application.Current.Resources["primaryButtonStyle"];
            ErrorUI.Children.Add(retryButton);

            rootGrid.Children.Add(ErrorUI);

            // network operation successful
            DataUI.SetBinding(IsVisibleProperty, "IsNetworkOpSuccessful");

            SalesListView.SetBinding(IsVisibleProperty, "ShowData");
            SalesListView.Margin = new Thickness(0, 10, 0, 10);
            SalesListView.VerticalOptions = LayoutOptions.StartAndExpand;
            SalesListView.HorizontalOptions = LayoutOptions.StartAndExpand;
            SalesListView.HasUnevenRows = true;
            SalesListView.SeparatorVisibility = SeparatorVisibility.None;
            SalesListView.SetBinding(ListView.ItemsSourceProperty, "Sales");
            SalesListView.ItemSelected += ClearListItemSelection;
            SalesListView.RowHeight = -1;
            SalesListView.ItemAppearing += SalesListView_ItemAppearing;

            var salesItemTemplateLoader = new SalesItemTemplateLoader();
            var salesItemTemplate = new DataTemplate(salesItemTemplateLoader.LoadDataTemplate);
            salesItemTemplateLoader.parentValues = new object[] { salesItemTemplate, SalesListView, DataUI, rootGrid, this };
            salesItemTemplateLoader.root = this;
            SalesListView.ItemTemplate = salesItemTemplate;
            DataUI.Children.Add(SalesListView);

            // empty data set
            var emptyDatasetGrid = new Grid();
            emptyDatasetGrid.SetBinding(IsVisibleProperty, "ShowEmptyDatasetMessage");
            emptyDatasetGrid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(1, GridUnitType.Star) });
            emptyDatasetGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
            emptyDatasetGrid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(1, GridUnitType.Star) });

            var noSalesLabel = new Label
            {
                HorizontalOptions = LayoutOptions.Center,
                HorizontalTextAlignment = TextAlignment.Center,
                VerticalOptions = LayoutOptions.End,
                Text = "No sales matched your current filters."
            };
            Grid.SetRow(noSalesLabel, 0);
            emptyDatasetGrid.Children.Add(noSalesLabel);

            var emptyDatasetSpacer = new BoxView
            {
                HeightRequest = 50,
                WidthRequest = 50,
                Color = Color.Transparent
            };
            Grid.SetRow(emptyDatasetSpacer, 1);
            emptyDatasetGrid.Children.Add(emptyDatasetSpacer);

            var widenSearchLabel = new Label
            {
                HorizontalOptions = LayoutOptions.Center,
                HorizontalTextAlignment = TextAlignment.Center,
                VerticalOptions = LayoutOptions.Start,
                Text = "Please try widening your search."
            };
            Grid.SetRow(widenSearchLabel, 2);
            emptyDatasetGrid.Children.Add(widenSearchLabel);

            DataUI.Children.Add(emptyDatasetGrid);

            // data fetch message
            var dataFetchGrid = new Grid();
            dataFetchGrid.SetBinding(IsVisibleProperty, "ShowDataFetchMessage");
            dataFetchGrid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(1, GridUnitType.Star) });
            dataFetchGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
            dataFetchGrid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(1, GridUnitType.Star) });

            var fetchingSalesLabel = new Label
            {
                HorizontalOptions = LayoutOptions.Center,
                HorizontalTextAlignment = TextAlignment.Center,
                VerticalOptions = LayoutOptions.End,
                VerticalTextAlignment = TextAlignment.End,
                Text = "Fetching list of sales. Please wait.",
                FontSize = 16
            };
            Grid.SetRow(fetchingSalesLabel, 0);
            dataFetchGrid.Children.Add(fetchingSalesLabel);

            var dataFetchSpacer = new BoxView
            {
                HorizontalOptions = LayoutOptions.Center,
                VerticalOptions = LayoutOptions.Center,
                HeightRequest = 30,
                Color = Color.Transparent
            };
            Grid.SetRow(dataFetchSpacer, 1);
            dataFetchGrid.Children.Add(dataFetchSpacer);

            DataUI.Children.Add(dataFetchGrid);

            // data fetch indicator
            indicatorLayout.SetBinding(IsVisibleProperty, "IsDataFetchInProgress");
            indicatorLayout.HorizontalOptions = LayoutOptions.Center;
            indicatorLayout.VerticalOptions = LayoutOptions.Center;

            var indicatorStack = new StackLayout
            {
                HorizontalOptions = LayoutOptions.Center,
                VerticalOptions = LayoutOptions.Center
            };

            indicator.HorizontalOptions = LayoutOptions.Center;
            indicator.VerticalOptions = LayoutOptions.Center;
            indicator.SetBinding(ActivityIndicator.IsRunningProperty, "IsDataFetchInProgress");
            indicatorStack.Children.Add(indicator);

            indicatorLayout.Children.Add(indicatorStack);
            DataUI.Children.Add(indicatorLayout);

            rootGrid.Children.Add(DataUI);

            Content = rootGrid;
        }

        /// <summary>
        /// The DataTemplate calls LoadDataTemplate for each new cell, so root must be set before
        /// the list builds rows, because the button handlers are attached through it.
        /// </summary>
        private sealed class SalesItemTemplateLoader
        {
            internal object[] parentValues;

            internal ClaimFormPage root;

            /// <summary>
            /// One sale row: date, product, quantity and claim status, then the claim, challenge
            /// (with its reason) and cancel controls, each shown by the sale's flag and wired to the
            /// page's handlers.
            /// </summary>
            internal object LoadDataTemplate()
            {
                var row = new StackLayout { Padding = new Thickness(10, 5) };
                var details = new StackLayout { Orientation = StackOrientation.Horizontal };
                foreach (var path in new[] { "OnlySaleDateAsString", "Product", "Quantity", "ClaimStatusDisplayName" })
                {
                    var label = new Label { HorizontalOptions = LayoutOptions.FillAndExpand };
                    label.SetBinding(Label.TextProperty, path);
                    details.Children.Add(label);
                }
                row.Children.Add(details);

                var claimButton = new Button { Text = "Claim" };
                claimButton.SetBinding(VisualElement.IsVisibleProperty, "IsAvailableForClaiming");
                claimButton.Clicked += root.ClaimSaleButtonClicked;
                row.Children.Add(claimButton);

                var reasonEntry = new Entry { Placeholder = Constants.AppStrings.ClaimForm.ChallengeReasonPrompt };
                reasonEntry.SetBinding(Entry.TextProperty, "ChallengeReason");
                reasonEntry.SetBinding(VisualElement.IsVisibleProperty, "IsClaimedByAnother");
                row.Children.Add(reasonEntry);
                var challengeButton = new Button { Text = "Challenge" };
                challengeButton.SetBinding(VisualElement.IsVisibleProperty, "IsClaimedByAnother");
                challengeButton.Clicked += root.ChallengeSaleButtonClicked;
                row.Children.Add(challengeButton);

                var cancelButton = new Button { Text = "Cancel" };
                cancelButton.SetBinding(VisualElement.IsVisibleProperty, "IsClaimedBySelf");
                cancelButton.Clicked += root.CancelSaleButtonClicked;
                row.Children.Add(cancelButton);

                // ListView item templates must produce a Cell, so the row is wrapped in a
                // ViewCell.
                return new ViewCell { View = row };
            }
        }
    }
}
