using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Net;
using System.Threading.Tasks;
using FendaRex.Elnovia.Constants;
using FendaRex.Elnovia.DataLayer;
using FendaRex.Elnovia.Models;
using Newtonsoft.Json;
using Plugin.Connectivity;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using static FendaRex.Elnovia.Constants.AppConstants;

namespace FendaRex.Elnovia.Pages
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class MyAwardsPage : ContentPage, INotifyPropertyChanged
    {
        private string guid;
        private MyAwardsListDisplayModel model;

        private bool _isNetworkOpInProgress;
        private bool _isNetworkOpFailed;
        private bool _isNetworkOpSuccessful;
        private ObservableCollection<MyAwardsSale> _sales;
        private bool _showData;
        private bool _showEmptyDatasetMessage;
        private bool _isDataFetchInProgress;
        private bool _showDataFetchMessage;

        public MyAwardsPage(string _guid, MyAwardsListDisplayModel _myAwardsListModel)
        {
            InitializeComponent();

            Title = AppStrings.MyAwards.PageTitle;
            guid = _guid;
            model = _myAwardsListModel;
            BindingContext = this;

            MessagingCenter.Subscribe<MyAwardsFilterPage>(
                this, MessageType.MyAwardsFiltersUpdated, async (sender) =>
                {
                    await TryGetFilteredDataAsync(Data.MyAwardsFilterPrefs);
                });

            if (!string.IsNullOrWhiteSpace(guid) && model is null)
            {
                ShowDataFetchMessageAndTryGetFilteredData();
                return;
            }

            ShowDataUIAndPopulateData();

            Task.Run(async () => { await TryGetFilteredDataAsync(Data.MyAwardsFilterPrefs); });
        }

        protected override async void OnAppearing()
        {
        }

        private void ShowDataFetchMessageAndTryGetFilteredData()
        {
            ShowEmptyDatasetMessage = false;
            ShowData = false;
            ShowDataFetchMessage = true;

            ShowDataUI();

            model = new MyAwardsListDisplayModel
            {
                ListData = new MyAwardsListData
                {
                    Items = new List<MyAwardsSale>(),
                },
            };

            if (string.IsNullOrEmpty(model.Id))
            {
                model.Id = guid;
            }

            Task.Run(async () => { await TryGetFilteredDataAsync(Data.MyAwardsFilterPrefs); });
        }

        private void ShowDataUIAndPopulateData()
        {
            ShowDataUI();
            PopulateData();
        }

        private void ShowDataUI()
        {
            IsNetworkOpInProgress = false;
            IsNetworkOpFailed = false;
            IsNetworkOpSuccessful = true;
        }

        private void PopulateData()
        {
            Sales = new ObservableCollection<MyAwardsSale>(model.ListData.Items);

            if (Sales.Count > 0)
            {
                ShowData = true;
                ShowEmptyDatasetMessage = false;

                return;
            }

            ShowData = false;
            ShowEmptyDatasetMessage = true;
        }

        protected override bool OnBackButtonPressed()
        {
            App.Current.HomePage();
            return true;
        }

        #region -- Public properties --

        public event PropertyChangedEventHandler PropertyChanged;

        protected void RaisePropertyChanged([System.Runtime.CompilerServices.CallerMemberName] string propertyName = null)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }

        public bool IsNetworkOpInProgress
        {
            get => _isNetworkOpInProgress;
            set
            {
                _isNetworkOpInProgress = value;
                RaisePropertyChanged();
            }
        }

        public bool IsNetworkOpFailed
        {
            get => _isNetworkOpFailed;
            set
            {
                _isNetworkOpFailed = value;
                RaisePropertyChanged();
            }
        }

        public bool IsNetworkOpSuccessful
        {
            get => _isNetworkOpSuccessful;
            set
            {
                _isNetworkOpSuccessful = value;
                RaisePropertyChanged();
            }
        }

        public ObservableCollection<MyAwardsSale> Sales
        {
            get => _sales;
            set
            {
                _sales = value;
                RaisePropertyChanged();
            }
        }

        public bool ShowData
        {
            get => _showData;
            set
            {
                _showData = value;
                RaisePropertyChanged();
            }
        }

        public bool ShowEmptyDatasetMessage
        {
            get => _showEmptyDatasetMessage;
            set
            {
                _showEmptyDatasetMessage = value;
                RaisePropertyChanged();
            }
        }

        public bool IsDataFetchInProgress
        {
            get => _isDataFetchInProgress;
            set
            {
                _isDataFetchInProgress = value;
                RaisePropertyChanged();
            }
        }

        public bool ShowDataFetchMessage
        {
            get => _showDataFetchMessage;
            set
            {
                _showDataFetchMessage = value;
                RaisePropertyChanged();
            }
        }

        #endregion

        #region -- Private helpers --

        private void QuitDataFetchOpAndRefreshUi()
        {
            Device.BeginInvokeOnMainThread(async () =>
            {
                QuitDataFetch();
                PopulateData();
            });
        }

        private void QuitDataFetchAndDisplayGeneralErrorMessage()
        {
            Device.BeginInvokeOnMainThread(async () =>
            {
                QuitDataFetch();
                await DisplayGeneralErrorMessageAsync();
            });
        }

        private void QuitDataFetch()
        {
            IsDataFetchInProgress = false;
            ShowDataFetchMessage = false;
        }

        private async Task DisplayGeneralErrorMessageAsync()
        {
            await DisplayAlert(
                AppStrings.General.CatchAllAlertTitle,
                AppStrings.General.CatchAllAlertText,
                AppStrings.General.CatchAllAlertButtonText);
        }

        private void DisplayOfflineAlert()
        {
            // Display a connection lost message
            Device.BeginInvokeOnMainThread(async () =>
            {
                await DisplayAlert(
                  AppStrings.General.NotConnectedAlertTitle,
                  AppStrings.General.NotConnectedAlertText,
                  AppStrings.General.NotConnectedAlertButtonText
                );
            });
        }

        #endregion

        private void ToolbarItem_Activated(object sender, EventArgs e)
        {
            ToolbarItem item = (ToolbarItem)sender;

            Navigation.PushAsync(new MyAwardsFilterPage());
        }

        #region -- Data Retrieval/Display operations --

        private async Task TryGetFilteredDataAsync(MyAwardsFilterSettings myAwardsPrefs)
        {
            if (CrossConnectivity.Current.IsConnected)
            {
                Global.MyAwardsTotalNumberOfItemsPerPage = 10;
                await GetFilteredDataAsync(myAwardsPrefs, Global.MyAwardsTotalNumberOfItemsPerPage);
            }
            else
            {
                Device.BeginInvokeOnMainThread(async () =>
                {
                    await DisplayAlert(
                        AppStrings.General.NotConnectedAlertTitle,
                        AppStrings.General.NotConnectedAlertText,
                        AppStrings.General.NotConnectedAlertButtonText
                    );
                });
            }
        }

        private async Task GetFilteredDataAsync(MyAwardsFilterSettings prefs, int TotalItemsPerPage)
        {
            IsDataFetchInProgress = true;

            var response = await App.servicesClient.GetFilteredMyAwardsDataAsync(model.Id, Global.userdata.id, prefs, TotalItemsPerPage.ToString());

            if (response != null)
            {
                if (response.StatusCode.Equals(HttpStatusCode.OK))
                {
                    try
                    {
                        MyAwardsApiResponse responseContentMyawards = JsonConvert.DeserializeObject<MyAwardsApiResponse>(response.Content);
                        Global.MyAwardsTotalNumberOfItemsPerPage = responseContentMyawards.Items?.Length ?? 0;
                        Global.MyAwardsTotalNumberOfItems = responseContentMyawards.TotalNumberOfItems.ToString();

                        if (responseContentMyawards.TotalNumberOfItems > 0 && responseContentMyawards.Items is object)
                        {

                            MyAwardsListData myawards = ModelConverter.GetMyAwardsListData(responseContentMyawards.Items);
                            model.ListData = myawards;
                        }
                        else
                        {
                            //Response success. No Result
                            model.ListData.Items = new List<MyAwardsSale>();
                        }

                        QuitDataFetchOpAndRefreshUi();
                    }
                    catch (JsonException)
                    {
                        QuitDataFetchAndDisplayGeneralErrorMessage();
                    }
                }
                else if (response.StatusCode.Equals(HttpStatusCode.BadRequest))
                {
                    QuitDataFetchAndDisplayGeneralErrorMessage();
                }
                else
                {
                    QuitDataFetchAndDisplayGeneralErrorMessage();
                }
            }
            else
            {
                QuitDataFetchAndDisplayGeneralErrorMessage();
            }
        }

        private void RetryButtonClicked(object sender, EventArgs e)
        {
            ShowDataFetchMessageAndTryGetFilteredData();
        }

        private void ClearListItemSelection(object sender, SelectedItemChangedEventArgs e)
        {
            ListView lv = (ListView)sender;
            lv.SelectedItem = null;
        }

        private async void MyAwardsListView_ItemAppearing(object sender, ItemVisibilityEventArgs e)
        {
            if (Global.MyAwardsTotalNumberOfItems == "0")
            {
                return;
            }

            var awards_item = (MyAwardsSale)e.Item;

            if (awards_item is null)
            {
                return;
            }

            var items = SalesListView.ItemsSource as System.Collections.IList;
            var lastIndex = items.Count - 1;

            if (awards_item == items[lastIndex])
            {
                if (Convert.ToInt32(Global.MyAwardsTotalNumberOfItems) > items.Count)
                {
                    await GetFilteredDataAsync(Data.MyAwardsFilterPrefs, lastIndex + Global.MyAwardsTotalNumberOfItemsPerPage);
                }
            }
        }
        #endregion
    }
}
