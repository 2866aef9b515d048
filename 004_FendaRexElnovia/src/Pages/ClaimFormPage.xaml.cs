/*
 * Shows a paged list of sales for one claim configuration and lets the user claim, challenge or
 * cancel a sale. With a config id and no model, it first fetches the configuration, builds a
 * display model from it and loads the claim status lookup, then fetches the filtered sales.
 * Otherwise it goes straight to the filtered fetch. The XAML binds to this page's own bool and
 * collection properties, so each step works by flipping those flags, with background tasks
 * marshalling most UI updates onto the main thread. A sale action's accepted response, scrolling
 * to the last row, and the filter page's update message (once pageLoad has subscribed) all lead
 * back into the filtered fetch, which replaces the shown list.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.ComponentModel;
using System.Net;
using System.Runtime.CompilerServices;
using System.Threading.Tasks;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using System.Collections.ObjectModel;
using FendaRex.Elnovia.Constants;
using static FendaRex.Elnovia.Constants.AppStrings;
using FendaRex.Elnovia.Models;
using FendaRex.Elnovia.DataLayer;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using Plugin.Connectivity;

namespace FendaRex.Elnovia.Pages
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ClaimFormPage : ContentPage, INotifyPropertyChanged
    {
        /// <summary>
        /// Working copies: model is replaced when the configuration is fetched. Load decides its
        /// branch from these two fields, not from the arguments passed to it.
        /// </summary>
        private string claimConfigId;
        private ClaimFormDisplayModel model;

        /// <summary>
        /// These keep the constructor arguments unchanged, and OnAppearing and the sale-action
        /// reload pass them to Load.
        /// </summary>
        private string _claimConfigId_;
        private ClaimFormDisplayModel _model_;



        private int reachedmax = -1;
        /// <summary>
        /// BindingContext is the page itself, so the XAML bindings resolve to the notifying
        /// properties declared below.
        /// </summary>
        public ClaimFormPage(string _claimConfigId, ClaimFormDisplayModel _model)
        {
            InitializeComponent();
            Title = ClaimForm.PageTitle;
            claimConfigId = _claimConfigId;
            model = _model;
            BindingContext = this;
            _claimConfigId_ = _claimConfigId;
            _model_ = _model;
        }
        /// <summary>
        /// Needs model and model.Data.Items to be non-null, because PopulateData reads Sales.Count
        /// straight away; the filtered fetch then replaces that list.
        /// </summary>
        public void pageLoad(string _claimConfigId)
        {
            ShowDataUIAndPopulateData();
            // Fire-and-forget on a pool thread, so any exception inside the fetch is not surfaced
            // to this caller.
            Task.Run(async () => { await TryGetFilteredDataAsync(Data.ClaimFormFilterPrefs); });
        }

        public void Load(string _claimConfigId, ClaimFormDisplayModel _model)
        {
            // The catch only covers exceptions thrown while starting the tasks; failures inside
            // Task.Run bodies are not caught here.
            try
            {
                // With a config id but no model, the config has to be fetched first. A filtered
                // fetch is also started in parallel, and it is skipped while the model has not
                // been built yet.
                if (!string.IsNullOrWhiteSpace(claimConfigId) && model == null)
                {
                    ShowProgressUIAndTryFetchClaimConfig();
                    // The model check runs at once on the pool thread. While the config is still
                    // loading it sees null and skips, and GetClaimConfigAsync starts the filtered
                    // fetch itself once it succeeds.
                    Task.Run(async () => { if (model != null) await TryGetFilteredDataAsync(Data.ClaimFormFilterPrefs); }).ContinueWith((sender) => {
                    });
                }
                else
                {
                  
                    // GetFilteredDataAsync reads model.Id, so this branch relies on the model
                    // having been passed in or built earlier.
                    Task.Run(async () => { await TryGetFilteredDataAsync(Data.ClaimFormFilterPrefs); });
                }
                
            }
            catch (Exception ex)
            {
                DisplayAlert("Error", ex.Message, "Ok");
            }
        }

        /// <summary>
        /// Runs each time the page becomes visible, including on return from the filter page, so
        /// the load and fetch repeat on every visit.
        /// </summary>
        protected override async void OnAppearing()
        {
            Load(_claimConfigId_, _model_);
        }

        /// <summary>
        /// The flags are set before the fetch starts so the progress UI shows at once. The retry
        /// button reuses this method to restart from the configuration fetch.
        /// </summary>
        private void ShowProgressUIAndTryFetchClaimConfig()
        {
            IsNetworkOpInProgress = true;
            IsNetworkOpFailed = false;
            IsNetworkOpSuccessful = false;
            Task.Run(async () => { await TryGetClaimConfig(); });
        }

        /// <summary>
        /// When offline, only an alert is shown, and the in-progress flags are left as set.
        /// </summary>
        private async Task TryGetClaimConfig()
        {
            if (CrossConnectivity.Current.IsConnected)
            {
                await GetClaimConfigAsync();
            }
            else
            {
                Device.BeginInvokeOnMainThread(async () => {
                    await DisplayAlert(General.NotConnectedAlertTitle, General.NotConnectedAlertText, General.NotConnectedAlertButtonText);
                });
            }
        }

        /// <summary>
        /// Every failure path ends in QuitNetworkOpAndShowErrorUi, so the retry UI appears. These
        /// paths are a null response, a non-OK status, a null deserialization, and an exception
        /// while parsing. Only a full success continues to the filtered fetch.
        /// </summary>
        private async Task GetClaimConfigAsync()
        {
            var fetchedClaimConfigSuccessfully = false;
            var serviceResponse = await App.servicesClient.GetClaimConfigAsync(claimConfigId);

            if (serviceResponse != null)
            {
                if (serviceResponse.StatusCode.Equals(HttpStatusCode.OK))
                {
                    try
                    {
                        var deserializedClaimConfig = JsonConvert.DeserializeObject<ClaimConfiguration>(serviceResponse.Content);

                        if (deserializedClaimConfig != null)
                        {
                            model = new ClaimFormDisplayModel();
                            model.Id = deserializedClaimConfig.Id;
                            model.Data.Name = deserializedClaimConfig.Name;
                            // IncludedColumns arrives as a JSON string inside the JSON, so it is
                            // parsed a second time. The cast to JArray throws if it is not an
                            // array, which the catch below turns into the error UI.
                            var o = (dynamic)JsonConvert.DeserializeObject(deserializedClaimConfig.IncludedColumns);
                            model.Data.IncludedColumns = ((JArray)o).ToObject<List<IncludedColumn>>();

                            // The first instruction whose Culture equals the user's culture
                            // exactly is used. With no culture or no match, Instructions keeps its
                            // default value.
                            var currentCulture = Global.userdata?.culture;

                            if(currentCulture != null)
                            {
                                foreach (var item in deserializedClaimConfig.Instructions)
                                {
                                    if (item.Culture.Equals(currentCulture))
                                    {
                                        model.Data.Instructions = item.InstructionContent;
                                        break;
                                    }
                                }
                            }


                            // The status lookup reuses serviceResponse, and its status code is not
                            // checked. The result goes into the shared Data.ClaimStatuses. If the
                            // deserialization throws, the catch shows the error UI even though the
                            // model is already built.
                            serviceResponse = await App.servicesClient.GetClaimStatusLookup();

                            if (serviceResponse != null)
                            {
                                var clsdeserializedClaimConfig = JsonConvert.DeserializeObject<List<ClaimStatus>>(serviceResponse.Content);
                                if (clsdeserializedClaimConfig != null)
                                {
                                    Data.ClaimStatuses = clsdeserializedClaimConfig;
                                 
                                }
                            }
                            ShowDataUI();
                            fetchedClaimConfigSuccessfully = true;
                        }
                        else
                        {
                            // A null configuration still leaves an empty model, so later reads of
                            // model.Data.Items find an empty collection instead of null.
                            model = new ClaimFormDisplayModel();
                            model.Data.Items = new ObservableCollection<Sale>();
                            QuitNetworkOpAndShowErrorUi();
                        } 
                    }
                    catch (Exception)
                    {
                        QuitNetworkOpAndShowErrorUi();
                    }
                }
                else if (serviceResponse.StatusCode.Equals(HttpStatusCode.BadRequest))
                {
                    QuitNetworkOpAndShowErrorUi();
                }
                else
                {
                    QuitNetworkOpAndShowErrorUi();
                }
            }
            else
            {
                QuitNetworkOpAndShowErrorUi();
            }

            // The list is hidden and the fetch message shown until the filtered fetch's
            // PopulateData decides between the list and the empty message.
            if (fetchedClaimConfigSuccessfully)
            {
                ShowDataFetchMessage = true;
                ShowData = false;
                ShowEmptyDatasetMessage = false;

                await TryGetFilteredDataAsync(Data.ClaimFormFilterPrefs);
            }
        }

        /// <summary>
        /// Called from background tasks, so the flag changes are posted to the main thread where
        /// the bindings update.
        /// </summary>
        private void QuitNetworkOpAndShowErrorUi()
        {
            Device.BeginInvokeOnMainThread(async () => {
                IsNetworkOpInProgress = false;
                IsNetworkOpFailed = true;
                IsNetworkOpSuccessful = false;
            });
        }

        /// <summary>
        /// When the filter page sends ClaimFormFiltersUpdated, the list is refetched with whatever
        /// Data.ClaimFormFilterPrefs holds at that moment.
        /// </summary>
        private void ShowDataUIAndPopulateData()
        {
            ShowDataUI();
            PopulateData();

            // subscribe to filter updates message
            MessagingCenter.Subscribe<ClaimFormFilterPage>(this, AppConstants.MessageType.ClaimFormFiltersUpdated, async sender =>
            {
                await TryGetFilteredDataAsync(Data.ClaimFormFilterPrefs);
            });
        }

        private void ShowDataUI()
        {
            IsNetworkOpInProgress = false;
            IsNetworkOpFailed = false;
            IsNetworkOpSuccessful = true;
        }

        /// <summary>
        /// Exactly one of ShowData and ShowEmptyDatasetMessage ends true. A count of 0 shows the
        /// empty message, and a null collection throws on Count.
        /// </summary>
        private void PopulateData()
        {
            Sales = model.Data.Items;
            if (Sales.Count > 0)
            {
                ShowData = true;
                ShowEmptyDatasetMessage = false;
            }
            else
            {
                ShowData = false;
                ShowEmptyDatasetMessage = true;
            }
        }

        /// <summary>
        /// Takes the collection captured before marshalling, so the list shown is the one that
        /// fetch produced.
        /// </summary>
        private void PopulateData(ObservableCollection<Sale> data)
        {
            Sales = data;
            if (Sales.Count > 0)
            {
                ShowData = true;
                ShowEmptyDatasetMessage = false;
            }
            else
            {
                ShowData = false;
                ShowEmptyDatasetMessage = true;
            }
        }

        /// <summary>
        /// The class names INotifyPropertyChanged again in its base list, so interface subscribers
        /// get this event rather than the one inherited from BindableObject. RaisePropertyChanged
        /// fills in the calling property's name.
        /// </summary>
        public event PropertyChangedEventHandler PropertyChanged;
        
        protected void RaisePropertyChanged([CallerMemberName] string propertyName = null)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }

        /// <summary>
        /// The three network-op flags track the configuration fetch. Each helper that sets them
        /// leaves exactly one of them true.
        /// </summary>
        private bool _isNetworkOpInProgress;
        public bool IsNetworkOpInProgress
        {
            get { return _isNetworkOpInProgress; }
            set { _isNetworkOpInProgress = value;
                RaisePropertyChanged();
            }
        }

        private bool _isNetworkOpFailed;
        public bool IsNetworkOpFailed
        {
            get { return _isNetworkOpFailed; }
            set { _isNetworkOpFailed = value;
                RaisePropertyChanged();
            }
        }

        private bool _isNetworkOpSuccessful;
        public bool IsNetworkOpSuccessful
        {
            get { return _isNetworkOpSuccessful; }
            set { _isNetworkOpSuccessful = value;
                RaisePropertyChanged();
            }
        }

        /// <summary>
        /// The setter swaps the whole collection, so the list redraws through this change notice
        /// rather than per-item collection events.
        /// </summary>
        private ObservableCollection<Sale> _sales;
        public ObservableCollection<Sale> Sales
        {
            get { return _sales; }
            set
            {
                _sales = value;
                RaisePropertyChanged();
            }
        }

        private bool _showData;
        public bool ShowData
        {
            get { return _showData; }
            set
            {
                _showData = value;
                RaisePropertyChanged();
            }
        }

        private bool _showEmptyDatasetMessage;
        public bool ShowEmptyDatasetMessage
        {
            get { return _showEmptyDatasetMessage; }
            set
            {
                _showEmptyDatasetMessage = value;
                RaisePropertyChanged();
            }
        }

        /// <summary>
        /// Covers both the filtered fetch and sale actions, and is also set from background threads
        /// in GetFilteredDataAsync.
        /// </summary>
        private bool _isDataFetchInProgress;
        public bool IsDataFetchInProgress
        {
            get { return _isDataFetchInProgress; }
            set
            {
                _isDataFetchInProgress = value;
                RaisePropertyChanged();
            }
        }

        /// <summary>
        /// Set true only after a successful configuration fetch, and cleared by QuitDataFetch.
        /// </summary>
        private bool _showDataFetchMessage;
        public bool ShowDataFetchMessage
        {
            get { return _showDataFetchMessage; }
            set
            {
                _showDataFetchMessage = value;
                RaisePropertyChanged();
            }
        }

        /// <summary>
        /// Refreshes from model.Data.Items on the main thread after clearing both fetch flags.
        /// </summary>
        private void QuitDataFetchAndRefreshUi()
        {
            Device.BeginInvokeOnMainThread(() => {
                // populate list or empty msg here
                QuitDataFetch();
                PopulateData();
            });
        }

        private string _networkOpWaitMessage;
        public string NetworkOpWaitMessage
        {
            get
            {
                return _networkOpWaitMessage;
            }
            set
            {
                _networkOpWaitMessage = value;
                RaisePropertyChanged();
            }
        }

        /// <summary>
        /// Each row's BindingContext is its Sale. The flag and message are set on the UI thread
        /// first, so the wait UI shows before the request runs on a pool thread.
        /// </summary>
        private void ClaimSaleButtonClicked(object sender, EventArgs e)
        {
            if(sender is Button clickedButton)
            {
                var saleToProcess = clickedButton.BindingContext as Sale;
                if(saleToProcess != null)
                {
                    IsDataFetchInProgress = true;
                    NetworkOpWaitMessage = ClaimForm.SaleClaimWaitMessage;
                    Task.Run(() => TryChangeSaleClaimStatusAsync(saleToProcess));
                }
            }
        }

        /// <summary>
        /// A challenge needs a non-blank ChallengeReason on the sale. Without one, only an alert
        /// shows and no request is sent.
        /// </summary>
        private void ChallengeSaleButtonClicked(object sender, EventArgs e)
        {
            if (sender is Button clickedButton)
            {
                var saleToProcess = clickedButton.BindingContext as Sale;
                if (saleToProcess != null)
                {
                    if (!string.IsNullOrWhiteSpace(saleToProcess.ChallengeReason))
                    {
                        IsDataFetchInProgress = true;
                        NetworkOpWaitMessage = ClaimForm.SaleChallengeWaitMessage;
                        Task.Run(() => TryChangeSaleClaimStatusAsync(saleToProcess));
                    }
                    else
                    {
                        DisplayAlert(ClaimForm.ChallengeReasonAlertTitle, ClaimForm.ChallengeReasonAlertText, ClaimForm.ChallengeReasonAlertDismissButton);
                    }
                }
            }
        }

        /// <summary>
        /// All three actions send the same request with the sale's current ChallengeReason. Only
        /// the wait message differs between them.
        /// </summary>
        public void CancelSaleButtonClicked(object sender, EventArgs e)
        {
            if (sender is Button clickedButton)
            {
                var saleToProcess = clickedButton.BindingContext as Sale;
                if (saleToProcess != null)
                {
                    IsDataFetchInProgress = true;
                    NetworkOpWaitMessage = ClaimForm.SaleCancelWaitMessage;
                    Task.Run(() => TryChangeSaleClaimStatusAsync(saleToProcess));
                }
            }
        }

        /// <summary>
        /// When offline, only the alert shows, and IsDataFetchInProgress is left true.
        /// </summary>
        private async Task TryChangeSaleClaimStatusAsync(Sale sale)
        {
            if (CrossConnectivity.Current.IsConnected)
            {
                await ChangeSaleClaimStatusAsync(sale);
            }
            else
            {
                DisplayOfflineAlert();
            }
        }

        /// <summary>
        /// Only 202 Accepted counts as success. That clears the flag and reruns Load, which
        /// refetches the list with the current filters. Any other status, 200 OK included, shows
        /// the general error.
        /// </summary>
        private async Task ChangeSaleClaimStatusAsync(Sale sale)
        {
            var serviceResponse = await App.servicesClient.MakeSaleClaimAsync(model.Id, sale.SaleId, sale.ChallengeReason);

            if (serviceResponse != null)
            {
                if (serviceResponse.StatusCode.Equals(HttpStatusCode.Accepted))
                {
                    IsDataFetchInProgress = false;
                    Load(_claimConfigId_, _model_);
                }
                else if (serviceResponse.StatusCode.Equals(HttpStatusCode.BadRequest))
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

        /// <summary>
        /// Both fetch flags are cleared on the main thread before the alert is awaited.
        /// </summary>
        private void QuitDataFetchAndDisplayGeneralErrorMessage()
        {
            Device.BeginInvokeOnMainThread(async () => {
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
            await DisplayAlert(General.CatchAllAlertTitle, General.CatchAllAlertText, General.CatchAllAlertButtonText);
        }

        private void DisplayOfflineAlert()
        {
            Device.BeginInvokeOnMainThread(async () => {
                await DisplayAlert(General.NotConnectedAlertTitle, General.NotConnectedAlertText, General.NotConnectedAlertButtonText);
            });
        }

        /// <summary>
        /// Any toolbar item except one whose CommandParameter equals "LanguageTranslationToolbar"
        /// opens the filter page. Coming back later triggers OnAppearing and a reload.
        /// </summary>
        private void ToolbarItem_Activated(object sender, EventArgs e)
        {
            ToolbarItem eventSource = (ToolbarItem)sender;
            if ((eventSource.CommandParameter == null) ||
               (eventSource.CommandParameter.Equals("LanguageTranslationToolbar") == false))
            {
                Navigation.PushAsync(new ClaimFormFilterPage());
            }
        }

        /// <summary>
        /// The "IsLoggedIn" key must exist in App.Current.Properties, since the dictionary indexer
        /// throws when it is absent.
        /// </summary>
        private async Task TryGetFilteredDataAsync(ClaimFormFilterSettings claimFormPrefs)
        {
            //load data only if we are logged in
            if (App.Current.Properties["IsLoggedIn"].ToString()=="false")
                return;
            if (CrossConnectivity.Current.IsConnected)
            {
                // The page size is reset to 25 on every fresh fetch, so the first request asks for
                // 25 items.
                Global.ClaimFormsTotalNumberOfItemsPerPage = 25;
                await GetFilteredDataAsync(claimFormPrefs, Global.ClaimFormsTotalNumberOfItemsPerPage);
            }
            else
            {
                Device.BeginInvokeOnMainThread(async () => {
                    await DisplayAlert(General.NotConnectedAlertTitle, General.NotConnectedAlertText, General.NotConnectedAlertButtonText);
                });
            }
        }

        /// <summary>
        /// The response replaces the whole list rather than appending to it, so paging works by
        /// asking for more items each time: ItemAppearing passes lastIndex + 25.
        /// </summary>
        private async Task GetFilteredDataAsync(ClaimFormFilterSettings claimFormPrefs, int TotalItemsPerPage)
        {
            IsDataFetchInProgress = true;
            var serviceResponse = await App.servicesClient.GetFilteredClaimFormDataAsync(model.Id, Global.userdata.id, claimFormPrefs, TotalItemsPerPage.ToString());

            if (serviceResponse != null)
            {
                if (serviceResponse.StatusCode.Equals(HttpStatusCode.OK))
                {
                    try
                    {
                        var responseObj = JsonConvert.DeserializeObject<ClaimFormApiResponse>(serviceResponse.Content);

                        // The global page size becomes the count actually returned. The total is
                        // stored as a string that ItemAppearing parses. For example, 25 returned
                        // of 60 stores 25 and "60".
                        Global.ClaimFormsTotalNumberOfItemsPerPage = responseObj.Items.Count();
                        Global.ClaimFormsTotalNumberOfItems = responseObj.TotalNumberOfItems.ToString();

                            if (responseObj.TotalNumberOfItems > 0 && responseObj.Items != null)
                            {
                                // If the configuration was never fetched, the fetch falls back to
                                // the model given to the constructor.
                                if (model == null)
                                {
                                    model = _model_;
                                }

                                // The converted list is captured in a local, so the main-thread
                                // lambda shows this result even if model.Data.Items changes before
                                // it runs.
                                model.Data.Items = ModelConverter.GetClaimFormSales(responseObj.Items);
                                var fetchedItems = model.Data.Items;
                                Device.BeginInvokeOnMainThread(() => {
                                    ShowDataUI();
                                    PopulateData(fetchedItems);
                                    QuitDataFetch();
                                });
                            }
                            else
                            {
                                // A zero total or null Items gives an empty list, and PopulateData
                                // then shows the empty-dataset message.
                                model.Data.Items = new ObservableCollection<Sale>();
                                var emptyItems = model.Data.Items;
                                Device.BeginInvokeOnMainThread(() => {
                                    ShowDataUI();
                                    QuitDataFetch();
                                    PopulateData(emptyItems);
                                });
                            }
                    }
                    catch (Exception)
                    {
                        QuitDataFetchAndDisplayGeneralErrorMessage();
                    }
                }
                else if (serviceResponse.StatusCode.Equals(HttpStatusCode.BadRequest))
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

        /// <summary>
        /// Restarts from the configuration fetch, which on success goes on to the filtered fetch.
        /// </summary>
        private void RetryButtonClicked(object sender, EventArgs e)
        {
            ShowProgressUIAndTryFetchClaimConfig();
        }

        //Clear selection highlight when item is returned to
        private void ClearListItemSelection(object sender, SelectedItemChangedEventArgs e)
        {
            // Clearing the selection raises the event again with a null item, which just sets null
            // again.
            var lv = (ListView)sender;
            lv.SelectedItem = null;
        }

        /// <summary>
        /// Infinite scroll: when the last row appears and the total exceeds the rows shown, a
        /// larger page is fetched. For example, 25 rows of 60 gives lastIndex 24, so 49 items are
        /// requested. With 49 shown, the next request is 73, and the server returns the 60
        /// available.
        /// </summary>
        private async void SalesListView_ItemAppearing(object sender, ItemVisibilityEventArgs e)
        {
            // A stored total of "0" means nothing more can be loaded.
            if (Global.ClaimFormsTotalNumberOfItems == "0")
            {
                return;
            }
            var lastItem = (Sale)e.Item;

            if (lastItem == null)
            {
                return;
            }

            var itemCollection = Sales as IList;
            var lastIndex = itemCollection.Count - 1;
            var isLastItem = (lastItem == itemCollection[lastIndex]);

            if (isLastItem)
            {
                if ((Convert.ToInt32(Global.ClaimFormsTotalNumberOfItems) > itemCollection.Count) &&  itemCollection.Count<Convert.ToInt32(Global.ClaimFormsTotalNumberOfItems)) {
                    var currentFilters = Data.ClaimFormFilterPrefs;
                    await GetFilteredDataAsync(currentFilters, lastIndex + 25);
                }
            }
        }

        /// <summary>
        /// Goes to the app's home page and returns true, so the default back navigation does not
        /// also run.
        /// </summary>
        protected override bool OnBackButtonPressed()
        {
            App.Current.HomePage();
            return true;
        }
    }
}
