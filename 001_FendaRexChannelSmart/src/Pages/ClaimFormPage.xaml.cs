/*
 * Builds a sales-list page in code, with a progress overlay, an error panel with retry, and a data
 * layer, each shown or hidden by a flag bound on a ClaimFormPageModel from the container. The
 * constructor applies the saved language, sets the binding context and then the row template. The
 * static factory creates the page and awaits one of three model loads. Toolbar taps, retries and
 * appearing rows call back into the same model.
 */
using System;
using System.Collections.ObjectModel;
using System.Threading.Tasks;
using FendaRex.Elnovia.Converters;
using FendaRex.Elnovia.Helpers;
using FendaRex.Elnovia.Models;
using FendaRex.Elnovia.Resources;
using FendaRex.Elnovia.ViewModels;
using FreshMvvm;
using Plugin.Multilingual;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace FendaRex.Elnovia.Pages
{
    [XamlCompilationAttribute(XamlCompilationOptions.Compile)]
    public partial class ClaimFormPage : ContentPage, System.ComponentModel.INotifyPropertyChanged
    {
        public ClaimFormPage() 
        {
            InitializeComponent();

            string lasLanguage = Helpers.Setting.LanguagePreference;
            // The culture is set before SetLocalizedUIWording runs, so the title is read in the
            // saved language.
            CrossMultilingual.Current.CurrentCultureInfo = CultureHelper.acceptableCultures[lasLanguage];

            __claimFormPageModel = FreshIOC.Container.Resolve<ClaimFormPageModel>();
            BindingContext = __claimFormPageModel;

            SetLocalizedUIWording();

            // SalesListView only exists after InitializeComponent, so the template is assigned
            // here.
            SalesListView.ItemTemplate = SaleView();
        }

        public static async Task<ClaimFormPage> CreateClaimFormPage(Helpers.enums.View viewToOpen)
        {
            ClaimFormPage newClaimPage = new ClaimFormPage();
            
            // Any other view value leaves the model unloaded.
            switch (viewToOpen)
            {
                case (Helpers.enums.View.list):
                    await newClaimPage.__claimFormPageModel.LoadList();
                    break;
                case (Helpers.enums.View.form):
                    await newClaimPage.__claimFormPageModel.LoadClaimForm();
                    break;
                case (Helpers.enums.View.settings):
                    await newClaimPage.__claimFormPageModel.LoadSettings();
                    break;
            }
            return newClaimPage;
        }
        private ClaimFormPageModel __claimFormPageModel;

        public System.Collections.ObjectModel.ObservableCollection<SaleModel> _Sales;

        private void InitializeComponent()
        {
            Resources = new ResourceDictionary();
            Resources.Add("ValueToVisibilityConverter", new ValueToVisibilityConverter());
            Resources.Add("booleanInverter", new BooleanToInverseBooleanConverter());

            var languageToolbarItem = new ToolbarItem
            {
                Icon = "icon_globe.png",
                CommandParameter = "LanguageTranslationToolbar"
            };
            languageToolbarItem.Activated += ToolbarItem_Activated;
            ToolbarItems.Add(languageToolbarItem);

            var settingsToolbarItem = new ToolbarItem
            {
                Icon = "icon_settings.png"
            };
            settingsToolbarItem.Activated += ToolbarItem_Activated;
            ToolbarItems.Add(settingsToolbarItem);

            var rootGrid = new Grid();

            // Full screen overlay while a network operation runs
            ProgressUI = new Grid
            {
                BackgroundColor = Color.FromRgba(0, 0, 0, 80)
            };
            ProgressUI.SetBinding(VisualElement.IsVisibleProperty, "IsNetworkOpInProgress");
            ProgressUI.RowDefinitions.Add(new RowDefinition { Height = new GridLength(1, GridUnitType.Star) });
            ProgressUI.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
            ProgressUI.RowDefinitions.Add(new RowDefinition { Height = new GridLength(1, GridUnitType.Star) });

            var progressLabel = new Label
            {
                HorizontalOptions = LayoutOptions.Center,
                HorizontalTextAlignment = TextAlignment.Center,
                VerticalOptions = LayoutOptions.End,
                VerticalTextAlignment = TextAlignment.End,
                Text = "Fetching data. Please wait.",
                FontSize = 16
            };
            Grid.SetRow(progressLabel, 0);
            ProgressUI.Children.Add(progressLabel);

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

            // Shown when a network operation failed
            ErrorUI = new Grid();
            ErrorUI.SetBinding(VisualElement.IsVisibleProperty, "IsNetworkOpFailed");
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
                Text = "Retry",
                Style = (Style)Application.Current.Resources["primaryButtonStyle"]
            };
            retryButton.Clicked += RetryButtonClicked;
            Grid.SetRow(retryButton, 1);
            ErrorUI.Children.Add(retryButton);

            rootGrid.Children.Add(ErrorUI);

            // Shown when data was fetched
            DataUI = new Grid();
            DataUI.SetBinding(VisualElement.IsVisibleProperty, "IsNetworkOpSuccessful");

            SalesListView = new ListView(ListViewCachingStrategy.RecycleElement)
            {
                Margin = new Thickness(0, 10, 0, 10),
                VerticalOptions = LayoutOptions.StartAndExpand,
                HorizontalOptions = LayoutOptions.StartAndExpand,
                HasUnevenRows = true,
                SeparatorVisibility = SeparatorVisibility.None,
                RowHeight = -1
            };
            SalesListView.SetBinding(VisualElement.IsVisibleProperty, "ShowData");
            SalesListView.SetBinding(ListView.ItemsSourceProperty, "Sales");
            SalesListView.ItemSelected += ClearListItemSelection;
            SalesListView.ItemAppearing += SalesListView_ItemAppearing;
            DataUI.Children.Add(SalesListView);

            var emptyDatasetLayout = new Grid();
            emptyDatasetLayout.SetBinding(VisualElement.IsVisibleProperty, "ShowEmptyDatasetMessage");
            emptyDatasetLayout.RowDefinitions.Add(new RowDefinition { Height = new GridLength(1, GridUnitType.Star) });
            emptyDatasetLayout.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
            emptyDatasetLayout.RowDefinitions.Add(new RowDefinition { Height = new GridLength(1, GridUnitType.Star) });

            var noMatchLabel = new Label
            {
                HorizontalOptions = LayoutOptions.Center,
                HorizontalTextAlignment = TextAlignment.Center,
                VerticalOptions = LayoutOptions.End,
                Text = "No sales matched your current filters."
            };
            Grid.SetRow(noMatchLabel, 0);
            emptyDatasetLayout.Children.Add(noMatchLabel);

            var emptyDatasetSpacer = new BoxView
            {
                HeightRequest = 50,
                WidthRequest = 50,
                Color = Color.Transparent
            };
            Grid.SetRow(emptyDatasetSpacer, 1);
            emptyDatasetLayout.Children.Add(emptyDatasetSpacer);

            var widenSearchLabel = new Label
            {
                HorizontalOptions = LayoutOptions.Center,
                HorizontalTextAlignment = TextAlignment.Center,
                VerticalOptions = LayoutOptions.Start,
                Text = "Please try widening your search."
            };
            Grid.SetRow(widenSearchLabel, 2);
            emptyDatasetLayout.Children.Add(widenSearchLabel);

            DataUI.Children.Add(emptyDatasetLayout);

            var dataFetchLayout = new Grid();
            dataFetchLayout.SetBinding(VisualElement.IsVisibleProperty, "ShowDataFetchMessage");
            dataFetchLayout.RowDefinitions.Add(new RowDefinition { Height = new GridLength(1, GridUnitType.Star) });
            dataFetchLayout.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
            dataFetchLayout.RowDefinitions.Add(new RowDefinition { Height = new GridLength(1, GridUnitType.Star) });

            var dataFetchLabel = new Label
            {
                HorizontalOptions = LayoutOptions.Center,
                HorizontalTextAlignment = TextAlignment.Center,
                VerticalOptions = LayoutOptions.End,
                VerticalTextAlignment = TextAlignment.End,
                Text = "Fetching list of sales. Please wait.",
                FontSize = 16
            };
            Grid.SetRow(dataFetchLabel, 0);
            dataFetchLayout.Children.Add(dataFetchLabel);

            var dataFetchSpacer = new BoxView
            {
                HorizontalOptions = LayoutOptions.Center,
                VerticalOptions = LayoutOptions.Center,
                HeightRequest = 30,
                Color = Color.Transparent
            };
            Grid.SetRow(dataFetchSpacer, 1);
            dataFetchLayout.Children.Add(dataFetchSpacer);

            DataUI.Children.Add(dataFetchLayout);

            indicatorLayout = new Grid
            {
                HorizontalOptions = LayoutOptions.Center,
                VerticalOptions = LayoutOptions.Center
            };
            indicatorLayout.SetBinding(VisualElement.IsVisibleProperty, "IsDataFetchInProgress");

            var indicatorStackLayout = new StackLayout
            {
                HorizontalOptions = LayoutOptions.Center,
                VerticalOptions = LayoutOptions.Center
            };

            indicator = new ActivityIndicator
            {
                HorizontalOptions = LayoutOptions.Center,
                VerticalOptions = LayoutOptions.Center
            };
            indicator.SetBinding(ActivityIndicator.IsRunningProperty, "IsDataFetchInProgress");
            indicatorStackLayout.Children.Add(indicator);

            indicatorLayout.Children.Add(indicatorStackLayout);
            DataUI.Children.Add(indicatorLayout);

            rootGrid.Children.Add(DataUI);

            langDialog = new LanguageDialog
            {
                IsVisible = false,
                Target = "ClaimFormPage"
            };
            rootGrid.Children.Add(langDialog);

            Content = rootGrid;
        }

        async void ToolbarItem_Activated(object sender, EventArgs e)
        {
            var settingsInfo = (ToolbarItem)sender;
            // Only the language item carries a CommandParameter, so the settings item casts to
            // null and takes the else branch.
            if(((string)settingsInfo.CommandParameter) == "LanguageTranslationToolbar")
            {
                langDialog.IsVisible = true;
            }
            else
            {
                await __claimFormPageModel.LoadSettings();
            }
        }

        async void ClearListItemSelection(object sender, EventArgs e)
        {
            // Setting SelectedItem to null raises ItemSelected again; the null check ends that
            // second call without doing anything.
            if (this.SalesListView.SelectedItem != null)
            {
                this.SalesListView.SelectedItem = null;
            }
        }
        protected override void OnAppearing()
        {
            base.OnAppearing();
            langDialog.LanguageChanged += C_LanguageChanged;
        }

        private void C_LanguageChanged(object sender, bool e)
        {
            // The title is refreshed only when the dialog reports true.
            if(e)
            {
                SetLocalizedUIWording();
            }
        }

        private void SetLocalizedUIWording()
        {
            Title = AppResources.ClaimFormPageTitle;
        }

        async void RetryButtonClicked(object sender, EventArgs e)
        {
            // Retry always reloads the list, whichever view the page was opened with.
            await __claimFormPageModel.LoadList();
        }

        private async void SalesListView_ItemAppearing(object sender, ItemVisibilityEventArgs e)
        {
            // The cast assumes every row item is a SaleModel.
            await __claimFormPageModel.InvokeItemsIfRequired(this.SalesListView.ItemsSource, ((SaleModel)e.Item));
        }
    }
}
