/*
 * Builds the home page's carousel from dashboard settings and summary data, and runs a handshake
 * that decides whether the page stays shown or is swapped for a financial year page. The
 * constructor gets settings from the cached helper or by deserializing stored JSON, then adds a
 * value item and a commission item per top-dashboard entry. The due items list starts in the
 * refreshing state, and DataCommandCompleted ends that state and completes a one-shot signal.
 * Until that signal is set, each appearance puts a FinancialYearPage under this page and pops this
 * page. Sale rows are built in code, with column widths bound through a converter looked up in
 * resources.
 */
using FendaRex.Elnovia.Models;
using FendaRex.Elnovia.PageModels;
using FendaRex.Elnovia.ViewModels;
using CarouselView.FormsPlugin.Abstractions;
using Newtonsoft.Json;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Threading.Tasks;
using Xamarin.Forms;

namespace FendaRex.Elnovia.Pages
{
    public partial class HomePageHub : ContentPage
    {
        private const string WidthConverterKey = "ValueToWidthConverterCC";

        public ObservableCollection<CarouselItem> CarouselSource { get; set; }
        public DashboardSettingsRootObject DashboardSettingsRetrieved { get; set; }

        /// <summary>
        /// One-shot signal that data loading finished, set by DataCommandCompleted and read by
        /// OnAppearing.
        /// </summary>
        TaskCompletionSource<bool> dataCommandCompletedCalled = new TaskCompletionSource<bool>();

        private DueItemHeadingViewModel viewModel;

        public HomePageHub()
        {
            // Cached settings win; the stored JSON string is only deserialized when the cache is
            // empty.
            if (SettingsHelper.Instance.DashboardSettings != null)
                DashboardSettingsRetrieved = SettingsHelper.Instance.DashboardSettings;
            else
                DashboardSettingsRetrieved = JsonConvert.DeserializeObject<DashboardSettingsRootObject>(DBPageHolderModel.Instance.DashboardSettingsReceived);

            CarouselSource = new ObservableCollection<CarouselItem>();

            viewModel = new DueItemHeadingViewModel(Navigation);

            // Must run before myToggle and dueItems are touched below, since it creates the
            // XAML-named elements.
            InitializeComponent();
            BindingContext = viewModel;

            // Each index reads details[indx] from both summary lists, so they need at least as
            // many entries as TopDashboard; three entries give six items in VALUE, COMMISION
            // order.
            for (int indx = 0; indx < DashboardSettingsRetrieved.data[0].attributes.TopDashboard.Count; indx++)
            {
                CarouselSource.Add(new CarouselItem("VALUE", SettingsHelper.Instance.TurnoverSummaryData[0].details[indx], DashboardSettingsRetrieved.data[0].attributes.TopDashboard[indx].Name));
                CarouselSource.Add(new CarouselItem("COMMISION", SettingsHelper.Instance.CommisionSummaryData[0].details[indx], DashboardSettingsRetrieved.data[0].attributes.TopDashboard[indx].Name));
            }

            myToggle.Checked = Settings.EnableAllHomePageRefresh;

            // Stays refreshing until DataCommandCompleted clears it.
            dueItems.IsRefreshing = true;
            HeaderTitle = "";
        }

        protected override async void OnAppearing()
        {
            base.OnAppearing();

            // While data is incomplete, this page is replaced: the new page goes beneath it, then
            // this page is popped after 200 ms, leaving FinancialYearPage on top.
            if (!dataCommandCompletedCalled.Task.IsCompleted)
            {
                Navigation.InsertPageBefore(new FinancialYearPage(), this);
                await Task.Delay(200);
                await Navigation.PopAsync();
            }
        }

        protected override async void OnDisappearing()
        {
            // The flag is cleared after the pop, so one change causes one pop.
            if (FinancialYearPageDataManager.Instance.TurnoverSettingsPCHomeChanged)
            {
                await Navigation.PopAsync();
                FinancialYearPageDataManager.Instance.TurnoverSettingsPCHomeChanged = false;
            }
        }

        public void DataCommandCompleted()
        {
            dueItems.IsPullToRefreshEnabled = true;
            dueItems.IsRefreshing = false;
            // TrySetResult turns repeated calls into no-ops instead of throwing.
            dataCommandCompletedCalled.TrySetResult(true);
        }

        /// <summary>
        /// Command callback that just forwards to DataCommandCompleted.
        /// </summary>
        private void dataCommand_CompleteExecute(object args)
        {
            DataCommandCompleted();
        }

        private DataTemplate CreateSaleItemTemplate()
        {
            return new DataTemplate(() =>
            {
                var widthConverter = FindWidthConverter();

                var grid = new Grid { ColumnSpacing = 2 };
                // Column 0 has a fixed width of 60 for Points; the 11 header-bound columns follow,
                // giving 12 columns for the 12 value paths.
                grid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(60) });

                string[] headerPaths =
                {
                    "ExternalSalesIdentifierHeader",
                    "ProductHeader",
                    "DescriptionHeader",
                    "QuantityHeader",
                    "ValueHeader",
                    "SaleDateHeader",
                    "SellingUserHeader",
                    "OrganisationHeader",
                    "CategoryHeader",
                    "ProductTypeHeader",
                    "ExternalIdentifierHeader"
                };
                foreach (var headerPath in headerPaths)
                {
                    var columnDefinition = new ColumnDefinition();
                    // Each width comes from the row's header property passed through the
                    // converter; a null converter leaves the raw bound value.
                    columnDefinition.SetBinding(ColumnDefinition.WidthProperty, new Binding(headerPath, BindingMode.OneWay, widthConverter));
                    grid.ColumnDefinitions.Add(columnDefinition);
                }

                string[] valuePaths =
                {
                    "Points",
                    "ExternalSalesIdentifier",
                    "Product",
                    "Description",
                    "Quantity",
                    "Value",
                    "DateOfSale_OnlyDateAsString",
                    "SellingUser",
                    "Organisation",
                    "Category",
                    "ProductType",
                    "ExternalIdentifier"
                };
                for (int column = 0; column < valuePaths.Length; column++)
                {
                    var label = new Label
                    {
                        HorizontalOptions = LayoutOptions.Center,
                        VerticalOptions = LayoutOptions.Center
                    };
                    // Label i goes in column i, so both arrays must keep the same order.
                    Grid.SetColumn(label, column);
                    label.SetBinding(Label.TextProperty, valuePaths[column]);
                    grid.Children.Add(label);
                }

                return new ViewCell { View = new ContentView { Content = grid } };
            });
        }

        /// <summary>
        /// Looks in the page's resources first, then the application's; gives null if the key is
        /// absent in both or the entry is not an IValueConverter.
        /// </summary>
        private IValueConverter FindWidthConverter()
        {
            object converter;
            if (Resources != null && Resources.TryGetValue(WidthConverterKey, out converter))
                return converter as IValueConverter;
            if (Application.Current != null && Application.Current.Resources != null && Application.Current.Resources.TryGetValue(WidthConverterKey, out converter))
                return converter as IValueConverter;
            return null;
        }
    }
}
