/*
 * Lists the invoice claim line items for one claim configuration, marks each with a status icon,
 * and lets the user approve, reject or challenge an item or download its files. The constructor
 * resets the shared invoice filter, limits it to submitted and challenged claims, and starts the
 * first load. GetClaimHistoryApproval fetches and binds the list, then attaches a scroll handler
 * that requests 10 more records whenever the last row appears. Approving reloads right away.
 * Rejecting, challenging and searching open popups, and closing them triggers a reload. The page
 * size and filters live in static members shared with other code.
 */
using FendaRex.Elnovia.Converters;
using FendaRex.Elnovia.DataLayer;
using Newtonsoft.Json;
using Rg.Plugins.Popup.Services;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Threading.Tasks;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace FendaRex.Elnovia.Pages
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class ClaimHistoryScreen : ContentPage
	{
        /// <summary>
        /// Kept so that handlers running after a popup closes can reload the same claim
        /// configuration.
        /// </summary>
        string ClaimconfigIDLocal;
        RejectAction popupReject;
        /// <summary>
        /// Latest deserialized response. The button handlers look items up in it by lineItemId, and
        /// the paging handler replaces its items.
        /// </summary>
        FendaRex.Elnovia.Models.InvoiceClaimHistoryModel listHistory;
        /// <summary>
        /// Stored so that each reload can detach the previous handler before attaching a new one.
        /// Without this, every reload would add another subscriber, and one row appearing would
        /// start several fetches.
        /// </summary>
        System.EventHandler<Xamarin.Forms.ItemVisibilityEventArgs> itemAppearingHandler;

        List<FendaRex.Elnovia.Models.InvoiceListItem> _ClaimSummary { get; set; }
        /// <summary>
        /// Raises property change so bindings against this page update, since the page is its own
        /// BindingContext.
        /// </summary>
        List<FendaRex.Elnovia.Models.InvoiceListItem> ClaimSummary
        {
            get { return _ClaimSummary; }
            set
            {
                _ClaimSummary = value;
                OnPropertyChanged(nameof(ClaimSummary));
            }
        }

        
        public ClaimHistoryScreen (string ClaimConfigID)
		{
			InitializeComponent ();
            // The shared filter is reset and its Status is then set before the first load, so this
            // page always opens on submitted and challenged claims.
            Constants.AppConstants.clearInvoiceFilter();
            ClaimconfigIDLocal = ClaimConfigID;
            Constants.AppConstants.InvoiceClaimFilter.Status = "Submitted,Challenged";
            BindingContext = this;
            GetClaimHistoryApproval(ClaimConfigID, false);
        }

        /// <summary>
        /// Shared by the reject and challenge popups. When either closes, the list is reloaded on
        /// the main thread as a plain, non-search request.
        /// </summary>
        private async void PopupReject_Disappearing(object sender, System.EventArgs e)
        {
            Device.BeginInvokeOnMainThread(() =>
            {
                GetClaimHistoryApproval(ClaimconfigIDLocal, false);
            });
           
        }
       

        /// <summary>
        /// Runs as async void, so callers continue without waiting for it. The page size comes from
        /// the static Data.invoiceClaimRecordsToFetch. Once scrolling has grown that value, later
        /// reloads keep the larger size.
        /// </summary>
        public async void GetClaimHistoryApproval (string ClaimConfigIDHistory , bool isSearch)
        {
            Acr.UserDialogs.UserDialogs.Instance.ShowLoading("Please wait..", Acr.UserDialogs.MaskType.Black);
            Models.ServiceResponse response = await App.servicesClient.GetClaimApprovalList(ClaimConfigIDHistory, FendaRex.Elnovia.DataLayer.Data.invoiceClaimRecordsToFetch , isSearch);
            if (response.StatusCode == System.Net.HttpStatusCode.OK)
            {
                listHistory = JsonConvert.DeserializeObject <FendaRex.Elnovia.Models.InvoiceClaimHistoryModel>(response.Content);

                //For displaying the tick and cross icons of Rejected and submitted
                for (int i = 0; i < listHistory.items.Count; i++)
                {
                    // Only the exact strings "Rejected" and "Challenged" get their own icons.
                    // Every other status, such as "Submitted", falls through to the tick.
                    if (listHistory.items[i].status == "Rejected")
                    {
                        listHistory.items[i].StatusImage = ImageSource.FromFile("invalid.PNG");
                    }
                    else if (listHistory.items[i].status == "Challenged") {
                        listHistory.items[i].StatusImage = ImageSource.FromFile("Challenged.PNG");
                    }
                    else
                    {
                        listHistory.items[i].StatusImage = ImageSource.FromFile("tick.PNG");

                    }
                }

                ClaimSummary = listHistory.items;
                // The message is hidden first and shown again only when the response has zero
                // items, so a stale message never remains after results arrive.
                NoRecordMessage.IsVisible = false;
                if (listHistory.items.Count == 0)
                {
                    NoRecordMessage.IsVisible = true;
                }
                lstClaimsSummary.ItemsSource = listHistory.items;
                Acr.UserDialogs.UserDialogs.Instance.HideLoading();
                if (itemAppearingHandler != null)
                    lstClaimsSummary.ItemAppearing -= itemAppearingHandler;
                // The handler captures ClaimConfigIDHistory and isSearch, so paging repeats the
                // same kind of request as the load that installed it.
                itemAppearingHandler = new System.EventHandler<Xamarin.Forms.ItemVisibilityEventArgs>(async delegate(object sender, Xamarin.Forms.ItemVisibilityEventArgs e)
                    {
                        if (listHistory.items.Count == 0)
                            return;

                        // A reference comparison with the last item currently bound detects that
                        // the user has scrolled to the end.
                        if (e.Item == listHistory.items[listHistory.items.Count - 1])
                        {
                            // Example: with 10 items loaded and totalNumberOfItems at 25, the
                            // fetch size becomes 20 and page 1 is requested. The next time the end
                            // is reached it becomes 30, which returns all 25. After that, 25 is
                            // not greater than 25, so no further request is made.
                            if (listHistory.totalNumberOfItems > listHistory.items.Count)
                            {
                                FendaRex.Elnovia.DataLayer.Data.invoiceClaimRecordsToFetch += 10;
                                Constants.AppConstants.Settings._searchFilter.itemsPerPage = FendaRex.Elnovia.DataLayer.Data.invoiceClaimRecordsToFetch;
                                Constants.AppConstants.Settings._searchFilter.pageNumber = 1;
                                Models.ServiceResponse responseSearch = await App.servicesClient.GetClaimApprovalList(ClaimConfigIDHistory, DataLayer.Data.invoiceClaimRecordsToFetch, isSearch);
                                try
                                {
                                    FendaRex.Elnovia.Models.InvoiceClaimHistoryModel lListHistory = JsonConvert.DeserializeObject<FendaRex.Elnovia.Models.InvoiceClaimHistoryModel>(responseSearch.Content);
                                    // The items are replaced rather than appended, because the
                                    // request asks for page 1 with a larger page size and so
                                    // returns every record shown so far.
                                    listHistory.items = lListHistory.items;
                                    lstClaimsSummary.ItemsSource = listHistory.items;
                                }
                                catch (Exception ex)
                                {

                                }
                            }

                        }

                    });
                lstClaimsSummary.ItemAppearing += itemAppearingHandler;
            }
            else
            {
                Acr.UserDialogs.UserDialogs.Instance.HideLoading();
                Acr.UserDialogs.UserDialogs.Instance.Toast("Something went wrong..Please try later", TimeSpan.FromSeconds(2));
            }
        }

        /// <summary>
        /// Returning true cancels the default back navigation after switching to the home page.
        /// </summary>
        protected override bool OnBackButtonPressed()
        {
            LeftDrawerPage.Current.LaunchHomePage();
            return true;
        }

        private async void ImageButton_Clicked(object sender, EventArgs e)
        {
            Button btn =  (sender as Button);
            // Each row's button carries its item's lineItemId in ClassId. FirstOrDefault yields
            // null when no item matches.
            FendaRex.Elnovia.Models.InvoiceListItem invoicelist = listHistory.items.Where(x => x.lineItemId.Equals(btn.ClassId)).FirstOrDefault();
            Acr.UserDialogs.UserDialogs.Instance.ShowLoading("Approving..", Acr.UserDialogs.MaskType.Black);
            // Sends the item's invoice and line item ids with status "Approved" and an empty
            // fourth argument.
            var response = await App.servicesClient.ApproveInvoiceClaim(invoicelist.invoiceId , invoicelist.lineItemId, "Approved", "");
            if(response != null && response.StatusCode == System.Net.HttpStatusCode.OK)
            {
                Acr.UserDialogs.UserDialogs.Instance.HideLoading();
                Acr.UserDialogs.UserDialogs.Instance.Toast("Invoice Claim Approved");
                // The reload is posted to the main thread because it updates the list view and the
                // dialogs.
                await Task.Run(() => {
                    Device.BeginInvokeOnMainThread(() => {
                        GetClaimHistoryApproval(ClaimconfigIDLocal, false);
                    });
                });
            }
            else
            {
                Acr.UserDialogs.UserDialogs.Instance.HideLoading();
                Acr.UserDialogs.UserDialogs.Instance.Toast("Something went wrong..Please try later", TimeSpan.FromSeconds(2));
            }
            
        }

        private async void ImageButton_Clicked_1(object sender, EventArgs e)
        {
            Button btn = (sender as Button);
            FendaRex.Elnovia.Models.InvoiceListItem invoicelist = listHistory.items.Where(x => x.lineItemId.Equals(btn.ClassId)).FirstOrDefault();
            // The popup is kept in a field, and its Disappearing event reloads the list with the
            // current claim configuration.
            popupReject = new RejectAction(invoicelist);
            popupReject.Disappearing += PopupReject_Disappearing;
            await PopupNavigation.Instance.PushAsync(popupReject);
        }

        private async void ChallengeButton_Clicked(object sender, EventArgs e)
        {
            Button btn = (sender as Button);
            // Like rejection, the challenge popup reuses PopupReject_Disappearing, so closing it
            // also reloads the list.
            FendaRex.Elnovia.Models.InvoiceListItem invoicelist = listHistory.items.Where(x => x.lineItemId.Equals(btn.ClassId)).FirstOrDefault();
            var popupChallenge = new ChallengePopup(invoicelist);
            popupChallenge.Disappearing += PopupReject_Disappearing;
            await PopupNavigation.Instance.PushAsync(popupChallenge);
        }

        private void ToolbarItem_Activated(object sender, EventArgs e)
        {
            // When this filter popup closes, PopupPage_Disappearing decides whether to reload.
            var popupPage = new SearchInvoiceClaimPage(true);
            popupPage.Disappearing += PopupPage_Disappearing;
            PopupNavigation.Instance.PushAsync(popupPage);
        }

        void FilterClaimApprovalScreen()
        {
           
        }

        private async void PopupPage_Disappearing(object sender, EventArgs e)
        {
            // A cancelled filter leaves the current list unchanged and makes no request.
            if (Constants.AppConstants.InvoiceClaimFilter.isCancelledFilter)
                return;
            await Task.Run(() =>
            {
                Device.BeginInvokeOnMainThread(() =>
                {
                    // Reloads as a search, so the paging handler installed by this load also sends
                    // search requests.
                    GetClaimHistoryApproval(ClaimconfigIDLocal, true);
                });
            });
        }

        private void lstClaimsSummary_ItemSelected(object sender, SelectedItemChangedEventArgs e)
        {
            // Clearing the selection lets the same row be tapped again without staying
            // highlighted.
            lstClaimsSummary.SelectedItem = null;
        }

        /// <summary>
        /// Copies whatever remains of the stream into a new byte array. The MemoryStream is
        /// disposed after the array is taken.
        /// </summary>
        public static byte[] ReadFully(System.IO.Stream input)
        {
            using (System.IO.MemoryStream ms = new System.IO.MemoryStream())
            {
                input.CopyTo(ms);
                return ms.ToArray();
            }
        }

        private async void TapGestureRecognizer_Tapped(object sender, System.EventArgs e)
        {
            Acr.UserDialogs.UserDialogs.Instance.ShowLoading("Getting File Info..", Acr.UserDialogs.MaskType.Black);
            // The tapped image carries the invoice id in ClassId. It is used both to list the
            // files and to download each one.
            Xamarin.Forms.Image invoiceID = (sender as Xamarin.Forms.Image);
            Models.ServiceResponse response = await App.servicesClient.GetFileInfo(invoiceID.ClassId);
            // The flag is overwritten on every file, so the final toast reflects the last file's
            // outcome. An empty file list leaves it false and shows the error toast.
            bool isAllDownloadDone = false;
            if (response.StatusCode == System.Net.HttpStatusCode.OK)
            {
                List<FendaRex.Elnovia.Models.InvoiceClaimModel.FileBox> FileCollection =   Newtonsoft.Json.JsonConvert.DeserializeObject<List<FendaRex.Elnovia.Models.InvoiceClaimModel.FileBox>>(response.Content);
                int FileCount = 0;
                
                while (FileCount < FileCollection.Count)
                {
                    // Example: "scan.pdf" splits into "scan" and ".pdf" once the dot is restored.
                    // For "a.b.pdf", index 1 becomes ".b".
                    string[] fileextension = FileCollection[FileCount].fileName.Split('.');
                    if (fileextension.Length > 1)
                        fileextension[1] = "." + fileextension[1];
                    FendaRex.Elnovia.Models.FileResponse response1 = await App.servicesClient.DownloadFile(FileCollection[FileCount].fileLocation, FileCollection[FileCount].fileName, FileCollection[FileCount].filePath, FileCollection[FileCount].fileType, invoiceID.ClassId);
                    if (response1.StatusCode == System.Net.HttpStatusCode.OK)
                    {
                        try
                        {
                            await Plugin.Permissions.CrossPermissions.Current.CheckPermissionStatusAsync(Plugin.Permissions.Abstractions.Permission.Storage);
                            // The platform ISave service writes the downloaded bytes under the
                            // file's original name. If this throws, the flag keeps its previous
                            // value.
                            DependencyService.Get<FendaRex.Elnovia.DependencyServices.ISave>().Save(response1.fileArray, FileCollection[FileCount].fileName);
                            isAllDownloadDone = true;
                        }
                        catch (Exception ex)
                        {

                        }
                    }
                    else
                    {
                        isAllDownloadDone = false;
                    }
                    // Files are downloaded one at a time, each awaited before the next starts.
                    FileCount++;
                }
                if (isAllDownloadDone)
                {
                    Acr.UserDialogs.UserDialogs.Instance.HideLoading();
                    Acr.UserDialogs.UserDialogs.Instance.Toast("File(s) downloaded!", TimeSpan.FromSeconds(2));
                }
                else
                {
                    Acr.UserDialogs.UserDialogs.Instance.HideLoading();
                    Acr.UserDialogs.UserDialogs.Instance.Toast("Something went wrong with download..Please try later", TimeSpan.FromSeconds(2));
                }

            }
            else
            {
                Acr.UserDialogs.UserDialogs.Instance.HideLoading();
                Acr.UserDialogs.UserDialogs.Instance.Toast("Something went wrong with download..Please try later", TimeSpan.FromSeconds(2));
            }
        }
    }
}
