/*
 * Builds an invoice claim form at run time from server configuration, collects the user's entries
 * into one InvoiceSubmissionRequest, and posts it, then uploads any attached invoice files. The
 * constructor starts GetClaimConfigInfo. That method loads the claim settings and product list,
 * then calls GetInvoiceFields, which creates one input per returned field plus date of sale,
 * invoice number, product line rows, a file picker and Submit. Each input writes into
 * requestPayLoad through its handlers, matching dynamic fields by destination and line items by
 * their itemToDelete key. Attached files are held both as rows in _fileLayout and as FileHolder
 * entries in fileCollection, keyed by file name. Submit_Clicked validates the payload, posts the
 * claim, then uploads each file against the returned invoice ID.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Xamarin.Forms;
using System.Threading.Tasks;
using FendaRex.Elnovia.Helpers;
using FendaRex.Elnovia.Models;
using Newtonsoft.Json;
using Acr.UserDialogs;
using System.Net;
using Plugin.Media;
using Plugin.Media.Abstractions;
using Plugin.Permissions;
using Plugin.Permissions.Abstractions;
using Plugin.FilePicker;
using Plugin.FilePicker.Abstractions;
using Xamarin.Forms.Xaml;
using static FendaRex.Elnovia.Models.InvoiceClaimModel;
using FendaRex.Elnovia.PageModels;
using ImageCircle.Forms.Plugin.Abstractions;
using static FendaRex.Elnovia.Models.InvoiceSubmissionRequest;

namespace FendaRex.Elnovia.Pages
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class InvoiceClaimPage : ContentPage
    {
        /// <summary>
        /// Holds, in order, the date-of-sale and invoice-number block, the generated field layouts,
        /// the product header row and every line-item row. Row deletion searches its children by
        /// ClassId.
        /// </summary>
        private StackLayout OuterLayout = new StackLayout();
        /// <summary>
        /// GetClaimConfigInfo sets this only when the configuration requires an invoice upload, and
        /// only then builds the form. It also gates the file picker button, the file checks in
        /// Submit_Clicked and the work in OnFilePickerChosen.
        /// </summary>
        public bool isInvoiceUploadMandatory { get; set; }
        public InvoiceClaimPageModel pageModel;
        private StackLayout _fileBox;
        private DatePicker _dateOfSale;
        private StackLayout _fileLayout;
        private Button Submit;
        public string productMasterID { get; set; }
        /// <summary>
        /// Upper limit for the combined size of all attached files, in the unit named by
        /// fileSizeMetric.
        /// </summary>
        public double maxFileSize { get; set; }
        /// <summary>
        /// Number of days before today that the date-of-sale picker allows; it must be set before
        /// SetMandatoryOfflineFields runs.
        /// </summary>
        public long maxDaysAllowedForClaim { get; set; }

        public string fileSizeMetric { get; set; }
        public InvoiceSubmissionRequest requestPayLoad { get; set; }
        /// <summary>
        /// Count of line-item rows built: raised by buildSkuClaimFields, lowered by each row
        /// delete, reset after a fully successful submit. Submit_Clicked compares it with the
        /// payload's line items.
        /// </summary>
        private int noOfLineItems = 0;
        public int maxNoOfFiles { get; set; }
        public string allowedFileTypes { get; set; }
        /// <summary>
        /// Comma-split fileTypes entries, compared verbatim with no trimming against the
        /// dot-prefixed lowercase extension built in OnFilePickerChosen. An entry of .pdf matches
        /// Scan.PDF; an entry with a space before it does not.
        /// </summary>
        public string[] AllowedFileExtensions { get; set; }
        private int totalSaleLineItem = 0;
        /// <summary>
        /// Last line item read by addSKU_Clicked; Submit_Clicked appends it again when the
        /// line-item count and noOfLineItems differ.
        /// </summary>
        SalesLineItem _lineItem;
        /// <summary>
        /// Product list behind every picker. A picker's SelectedIndex is used directly as an index
        /// into this list, so its order must stay fixed once rows exist.
        /// </summary>
        List<ProductMaster> _ProductList;
        public string claimConfigID;
        public static BindableProperty FieldNameProperty =
    BindableProperty.Create(nameof(FieldName), typeof(string), typeof(Xamarin.Forms.Entry));
        public List<fileCollection> FileCollection;
        private List<string> productPickerSource;
        /// <summary>
        /// Set when a line-item row is deleted and cleared by the next press of the add button.
        /// </summary>
        bool isLineItemDeleted = false;
        /// <summary>
        /// Bytes and names of attached files, kept in step with the rows of _fileLayout by file
        /// name. Submit_Clicked uploads from this list but counts rows in _fileLayout.
        /// </summary>
        List<Models.InvoiceClaimModel.FileHolder> fileCollection = new List<Models.InvoiceClaimModel.FileHolder>();
        /// <summary>
        /// GetClaimConfigInfo is async void and not awaited, so the constructor returns while the
        /// configuration request is still running, and the form fills in later.
        /// </summary>
        public InvoiceClaimPage(string claimConfigID)
        {
            InitializeComponent();
            pageModel = new InvoiceClaimPageModel();
            FileCollection = new List<Models.InvoiceClaimModel.fileCollection>();
            this.claimConfigID = claimConfigID;
            GetClaimConfigInfo(claimConfigID);
            Title = "Invoice Claim";
        }

        /// <summary>
        /// Loads the claim configuration. Only when it requires an invoice upload does this copy
        /// the limits, load the product list and build the form; otherwise it hands over to the
        /// claim form page. The loading dialog is hidden at once for a missing or non-OK reply, and
        /// otherwise inside the branches below.
        /// </summary>
        public async void GetClaimConfigInfo(string claimConfigID)
        {
            UserDialogs.Instance.ShowLoading("Loading..", MaskType.Clear);
            var response = await App.servicesClient.GetClaimConfigAsync(claimConfigID);
            if (response == null || !response.StatusCode.Equals(HttpStatusCode.OK))
                UserDialogs.Instance.HideLoading();
            if (response != null)
            {
                if (response.StatusCode.Equals(HttpStatusCode.OK))
                {
                    try
                    {
                        var cliamConfig = JsonConvert.DeserializeObject<ClaimConfiguration>(response.Content);
                        if (cliamConfig != null)
                        {
                            if (cliamConfig.cliamRequiresInvoiceUpload == true)
                            {
                                maxFileSize = cliamConfig.maxFileSize;
                                fileSizeMetric = cliamConfig.fileSizeMetrics;
                                allowedFileTypes = cliamConfig.fileTypes;
                                maxNoOfFiles = cliamConfig.maxNoOfFiles;
                                isInvoiceUploadMandatory = cliamConfig.cliamRequiresInvoiceUpload;
                                productMasterID = cliamConfig.ProductMasterId;
                                maxDaysAllowedForClaim = cliamConfig.DaysAllowedToClaimSale;
                                AllowedFileExtensions = allowedFileTypes.Split(',');

                                // Awaited so that _ProductList is filled before GetInvoiceFields
                                // builds the first line-item row, whose picker reads it.
                                await Task.Run(async () =>
                                {
                                    var productResponse = await App.servicesClient.GetProductMasterDetails(productMasterID);
                                    _ProductList = JsonConvert.DeserializeObject<List<ProductMaster>>(productResponse.Content);
                                });
                                UserDialogs.Instance.HideLoading();
                                // Called only after every setting above is copied, because the
                                // form reads maxDaysAllowedForClaim while it is built and the file
                                // limits once it is used.
                                GetInvoiceFields(claimConfigID);
                            }
                            else
                            {
                                UserDialogs.Instance.HideLoading();
                                // A reply that is already there completes this call inside the constructor, before
                                // the caller puts this page on screen; queued, the hand-off comes after it.
                                Device.BeginInvokeOnMainThread(() => LeftDrawerPage.Current.LaunchClaimFormPage(claimConfigID));
                            }
                        }
                    }
                    catch (Exception e)
                    {
                        // A failure while parsing or loading products only closes the loading
                        // dialog; no form is built.
                        UserDialogs.Instance.HideLoading();
                    }
                }
            }

        }


        /// <summary>
        /// Replaces _ProductList with the product master list for the given ID; being async void,
        /// callers cannot wait for the list to arrive.
        /// </summary>
        public async void getProductMasterDetail(string ProductMasterID)
        {
            var respose = await App.servicesClient.GetProductMasterDetails(ProductMasterID);
            _ProductList = JsonConvert.DeserializeObject<List<ProductMaster>>(respose.Content);
        }

        /// <summary>
        /// Requests the field definitions and builds the whole page from them.
        /// requestPayLoad.attributes is the deserialized list itself, so the entries' handlers
        /// write values straight into what Submit_Clicked sends. With an empty list the loop never
        /// runs and only the loading dialog is closed.
        /// </summary>
        public async void GetInvoiceFields(string claimConfigID)
        {
            UserDialogs.Instance.ShowLoading("Loading..", MaskType.Clear);
            var response = await App.servicesClient.GetInvoiceClaimFields(claimConfigID);
            if (response.StatusCode.Equals(HttpStatusCode.OK))
            {
                List<InvoiceClaimModel.FieldArray> fieldArray = JsonConvert.DeserializeObject<List<InvoiceClaimModel.FieldArray>>(response.Content);
                requestPayLoad = new InvoiceSubmissionRequest();
                requestPayLoad.attributes = fieldArray;
                requestPayLoad.claimConfigurationId = claimConfigID;
                OuterLayout.Padding = new Thickness(10);
                OuterLayout.Spacing = 5;
                for (int i = 0; i < fieldArray.Count; i++)
                {
                    var fieldDetail = fieldArray[i];
                    var layout = new StackLayout();
                    // Text and Date are matched with exact case; integer, decimal and email are
                    // matched after lowercasing. A type matching none of them still adds an empty
                    // layout.
                    if (fieldDetail.dataType.name == "Text")
                    {
                        layout = SetEntryLayout(fieldArray[i]);
                    }
                    else if (fieldDetail.dataType.name.ToString().ToLower() == "integer")
                    {
                        layout = SetEntryNumberLayout(fieldArray[i]);
                    }

                    else if (fieldDetail.dataType.name.ToString().ToLower() == "decimal")
                    {
                        layout = SetEntryDecimalLayout(fieldArray[i]);
                    }

                    else if (fieldDetail.dataType.name.ToString().ToLower() == "email")
                    {
                        layout = SetEntryEmailLayout(fieldArray[i]);
                    }

                    else if (fieldDetail.dataType.name == "Date")
                    {
                        StackLayout stackLayout = new StackLayout { Orientation = StackOrientation.Vertical };
                        Label label = new Label { HorizontalOptions = LayoutOptions.FillAndExpand, Text = fieldDetail.destination, FontAttributes = FontAttributes.Bold, TextColor = Color.DarkOrange };

                        CustomDatePicker _date = new CustomDatePicker();
                        _date.PlaceHolder = "     ";
                        _date.MaximumDate = DateTime.Today;
                        _date._originalFormat = "dd-MM-yyyy";
                        _date.Format = "dd-MM-yyyy";
                        _date.NullableDate = null;
                        // Stores the chosen date as yyyy-MM-dd in the attribute with this field's
                        // destination; nothing is written until a date is picked.
                        _date.DateSelected += (sender, e) =>
                        {
                            SetData(fieldDetail.destination, _date.Date.ToString("yyyy-MM-dd"));
                        };
                        stackLayout.Children.Add(label);
                        stackLayout.Children.Add(_date);


                        layout = stackLayout;
                    }
                    // The fixed date-of-sale and invoice-number block is inserted once, just
                    // before the first generated field.
                    if (i == 0)
                    {
                        var offlinefieldsLayout = SetMandatoryOfflineFields();
                        OuterLayout.Children.Add(offlinefieldsLayout);

                    }
                    OuterLayout.Children.Add(layout);

                    // After the last field, the rest of the form is built once: header row, first
                    // line-item row, add button, optional file picker, attached-files area and
                    // Submit.
                    if (i == fieldArray.Count - 1)
                    {
                        StackLayout stackLayout = new StackLayout { Orientation = StackOrientation.Horizontal, HorizontalOptions = LayoutOptions.FillAndExpand };

                        Label labe1 = new Label { HorizontalOptions = LayoutOptions.StartAndExpand, Text = "Product", FontAttributes = FontAttributes.Bold, TextColor = Color.DarkOrange, Margin = new Thickness(20, 0, 0, 0) }; ;
                        Label label2 = new Label { HorizontalOptions = LayoutOptions.StartAndExpand, Text = "Quantity", FontAttributes = FontAttributes.Bold, TextColor = Color.DarkOrange }; ;
                        Label label3 = new Label { HorizontalOptions = LayoutOptions.StartAndExpand, Text = "Value", FontAttributes = FontAttributes.Bold, TextColor = Color.DarkOrange }; ;

                        // Header labels are added as Product, Value, Quantity to match the picker,
                        // value entry and quantity entry order in buildSkuClaimFields.
                        stackLayout.Children.Add(labe1);
                        stackLayout.Children.Add(label3);
                        stackLayout.Children.Add(label2);

                        OuterLayout.Children.Add(stackLayout);
                        try
                        {
                            // Passing false makes buildSkuClaimFields start a fresh salesLineItems
                            // list with one item and no bin icon. The row is queued, so it lands
                            // in OuterLayout after the header row added above.
                            Device.BeginInvokeOnMainThread(() =>
                            {
                                OuterLayout.Children.Add(buildSkuClaimFields(false));
                            });
                        }
                        catch (Exception er) { }


                        var addMore = new Button
                        {
                            Text = "+",
                            BackgroundColor = (Color)Application.Current.Resources["primaryColor"],
                            HorizontalOptions = LayoutOptions.Start,
                            HeightRequest = 40,
                            WidthRequest = 40,
                            FontSize = 16,
                            CornerRadius = 20,
                            FontAttributes = FontAttributes.Bold,
                            TextColor = Color.White

                        };
                        addMore.Clicked += addSKU_Clicked;
                        formContents.Padding = 20;
                        // OuterLayout is attached only once, and the add button and everything
                        // after it follow it in formContents. New line-item rows go into
                        // OuterLayout, so they appear above the add button.
                        if (!formContents.Children.Contains(OuterLayout))
                            formContents.Children.Add(OuterLayout);
                        formContents.Children.Add(addMore);

                        if (isInvoiceUploadMandatory)
                        {
                            var imageBtnFile = new ImageButton { Source = "filePicker.png", HorizontalOptions = LayoutOptions.Center };
                            _fileBox = new StackLayout { Orientation = StackOrientation.Vertical };
                            _fileBox.Children.Add(imageBtnFile);
                            formContents.Children.Add(imageBtnFile);
                            _fileBox.BackgroundColor = Color.DarkOrange;
                            imageBtnFile.Clicked += (sender, e) =>
                            {
                                try
                                {
                                    // The action sheet is refused once the number of held files
                                    // equals maxNoOfFiles; fileCollection shrinks again when a
                                    // file's bin button is pressed.
                                    if (fileCollection != null && fileCollection.Count() == maxNoOfFiles)
                                    {
                                        UserDialogs.Instance.Alert("Maximum number of file upload reached", "Alert", "Ok");
                                        return;
                                    }
                                    else
                                    {
                                        var action = new ActionSheetConfig();
                                        var chooseAction = new ActionSheetOption("Choose Invoice File", OnFilePickerChosen, "attach.png");
                                        action.Options.Add(chooseAction);
                                        UserDialogs.Instance.ActionSheet(action);

                                    }
                                }
                                catch (Exception x)
                                {

                                }
                            };
                        }
                        Submit = new Button { ClassId = "Submit", Text = "Submit", BackgroundColor = (Color)Application.Current.Resources["primaryColor"], HorizontalOptions = LayoutOptions.FillAndExpand, CornerRadius = 25, TextColor = Color.White };
                        Submit.Clicked += Submit_Clicked;
                        // _fileLayout must exist before any file is picked, since
                        // OnFilePickerChosen adds each file row to it and Submit_Clicked counts
                        // its children.
                        _fileLayout = new StackLayout { Orientation = StackOrientation.Horizontal, Padding = 15, Spacing = 5 };



                        formContents.Children.Add(_fileLayout);
                        formContents.Children.Add(Submit);
                        formContents.Children.Add(new Label() { });

                        UserDialogs.Instance.HideLoading();
                    }
                    else
                    {
                        // For every earlier field only OuterLayout is attached; the loading dialog
                        // is hidden on each pass and again after the loop.
                        if (!formContents.Children.Contains(OuterLayout))
                            formContents.Children.Add(OuterLayout);
                        UserDialogs.Instance.HideLoading();
                    }
                }

                UserDialogs.Instance.HideLoading();

            }
            else
                UserDialogs.Instance.HideLoading();
        }

        /// <summary>
        /// Validates in a fixed order and stops with an alert at the first failure. The order is:
        /// required attributes, invoice number, date of sale, then, when an upload is required, at
        /// least one and at most maxNoOfFiles attached files, then line items. Only then is the
        /// claim posted and the files uploaded against the returned invoice ID.
        /// </summary>
        async void Submit_Clicked(object sender, EventArgs e)
        {
            UserDialogs.Instance.ShowLoading("Validating...", MaskType.Clear);
            foreach (var fieldObject in requestPayLoad.attributes)
            {
                if (fieldObject.required)
                {
                    // A required attribute counts as filled when valueAsString is non-empty, which
                    // depends on its field's handler having written it.
                    if ((string.IsNullOrEmpty(fieldObject.valueAsString)))
                    {
                        UserDialogs.Instance.Alert($"Please enter value for {fieldObject.destination}", "Alert", "Ok");
                        UserDialogs.Instance.HideLoading();
                        return;
                    }
                }
            }
            if (string.IsNullOrEmpty(requestPayLoad.invoiceNumber))
            {
                UserDialogs.Instance.Alert("Please enter a valid Invoice number", "Alert", "Ok");
                UserDialogs.Instance.HideLoading();
                return;
            }
            // dateOfSale is written when the date picker gains focus or a date is selected, so
            // opening the picker is enough to fill it.
            if (string.IsNullOrEmpty(requestPayLoad.dateOfSale))
            {
                UserDialogs.Instance.Alert("Please enter a valid Date of Sale", "Alert", "Ok");
                UserDialogs.Instance.HideLoading();
                return;
            }
            if (isInvoiceUploadMandatory == true)
                if (_fileLayout.Children.Count == 0)
                {
                    UserDialogs.Instance.Alert("Please upload at least 1 file", null, null);
                    UserDialogs.Instance.HideLoading();
                    return;
                }
            if (isInvoiceUploadMandatory == true)
                if (maxNoOfFiles < _fileLayout.Children.Count())
                {
                    UserDialogs.Instance.Alert("Maximum allowed file upload(s) exceeded, Max:" + maxNoOfFiles.ToString() + " upload(s) only!", "Alert", "Ok");
                    UserDialogs.Instance.HideLoading();
                    return;
                }

            if (requestPayLoad.salesLineItems == null)
            {
                requestPayLoad.salesLineItems = new List<SalesLineItem>();
                requestPayLoad.salesLineItems.Add(_lineItem);
            }
            // When the payload holds a different number of items than noOfLineItems, _lineItem is
            // appended once more; for example, 2 items against a count of 3 become 3 items.
            if ((requestPayLoad.salesLineItems.Count) != noOfLineItems)
            {
                requestPayLoad.salesLineItems.Add(_lineItem);
            }
            // Only null counts as missing here, so a quantity or value typed and then cleared back
            // to empty text passes this check.
            if (requestPayLoad.salesLineItems.Where(X => X.product == null ||
                    X.quantity == null || X.value == null).Any())
            {
                await DisplayAlert("Alert", "Please fill all line item data", "Ok");
                UserDialogs.Instance.HideLoading();

                return;

            }


            // The claim is posted first because each file upload needs the InvoiceID from its
            // reply.
            var response = await App.servicesClient.SubmitInvoiceClaims(requestPayLoad);
            if (response.StatusCode == HttpStatusCode.OK)
            {
                UserDialogs.Instance.HideLoading();
                var invoiceResponse = JsonConvert.DeserializeObject<InvoiceClaimModel.InvoiceSuccessResponse>(response.Content.ToString());
                bool isFilesUploaded = false;
                bool isUploadFailed = false;
                // Files go up one at a time in the order they were attached; a failed upload does
                // not stop the remaining ones.
                foreach (var item in fileCollection)
                {

                    UserDialogs.Instance.ShowLoading("Uploading files..", MaskType.Clear);
                    var fileResponse = await App.servicesClient.SubmiInvoiceFileUpload(invoiceResponse.InvoiceID, item.fileData, item.fileName);
                    if (fileResponse != null && fileResponse.StatusCode == HttpStatusCode.OK)
                    {
                        isFilesUploaded = true;
                    }
                    else
                    {
                        isFilesUploaded = false;
                        isUploadFailed = true;
                    }
                }
                // isFilesUploaded stays false when there are no files, and isUploadFailed records any
                // failed upload. The success message and page reload appear only when every upload
                // returned OK.
                if (isFilesUploaded && !isUploadFailed)
                {
                    // Reset before LaunchInvoiceClaimPage is called again for the same
                    // configuration.
                    noOfLineItems = 0;
                    Device.BeginInvokeOnMainThread(async () =>
                    {
                        UserDialogs.Instance.HideLoading();
                        UserDialogs.Instance.Alert("Invoice Claimed Succesfully - Invoice ID : " + invoiceResponse.InvoiceID, "Success", "Ok");
                        await LeftDrawerPage.Current.LaunchInvoiceClaimPage(claimConfigID);
                    });
                }
                else if (isUploadFailed)
                {
                    UserDialogs.Instance.HideLoading();
                    UserDialogs.Instance.Alert("Invoice claimed but file upload failed - Invoice ID : " + invoiceResponse.InvoiceID, "Alert", "Ok");
                }
            }
            else if (response.StatusCode == HttpStatusCode.BadRequest)
            {
                UserDialogs.Instance.HideLoading();
                // A 400 reply is read as InvoiceSubmissionError; its first modelState.name message
                // is shown and the page is launched again for the same configuration.
                var error = JsonConvert.DeserializeObject<InvoiceSubmissionError>(response.Content);
                UserDialogs.Instance.Alert("Invoice Claim failed -" + error.modelState.name[0], "Alert", "Ok");
                await LeftDrawerPage.Current.LaunchInvoiceClaimPage(claimConfigID);

            }
            else
            {
                // Any other status leaves the form as it is, so the user can submit again.
                UserDialogs.Instance.HideLoading();
                UserDialogs.Instance.Alert("Invoice Claim failed", "Alert", "Ok");
            }

        }

        /// <summary>
        /// Only initializes the media plugin; no file is chosen here.
        /// </summary>
        async void onChoseFile()
        {
            await CrossMedia.Current.Initialize();
        }
        /// <summary>
        /// Runs when the action sheet option is chosen. It checks storage permission, duplicate
        /// name, extension and combined size in that order, stopping with an alert at the first
        /// failure. A file that passes gets a row in _fileLayout and an entry in fileCollection.
        /// Any exception ends the attempt without a message.
        /// </summary>
        async void OnFilePickerChosen()
        {
            // Media plugin setup runs on the thread pool and any error from it is ignored, so
            // picking still goes ahead.
            await Task.Run(async () => { try { await CrossMedia.Current.Initialize(); } catch (Exception ex) { } });

            try
            {
                // Nothing happens unless an upload is required and at least one file is allowed.
                if (isInvoiceUploadMandatory && maxNoOfFiles > 0)
                {
                    var _chosenFileAttributes = new fileCollection();

                    // When storage access is missing, the app settings are opened and permission
                    // is requested; any result but Granted aborts with an alert.
                    if (await CrossPermissions.Current.CheckPermissionStatusAsync(Permission.Storage) != PermissionStatus.Granted)
                    {
                        CrossPermissions.Current.OpenAppSettings();
                        var results = await CrossPermissions.Current.RequestPermissionsAsync(Permission.Storage);
                        if (results[Permission.Storage] != PermissionStatus.Granted)
                        {
                            await DisplayAlert("Permissions Denied", "Unable to store files.", "OK");
                            return;
                        }
                    }

                    FileData chosenFile = await CrossFilePicker.Current.PickFile();
                    if (chosenFile != null)
                    {
                        // Names are compared ignoring case, so Invoice.pdf and INVOICE.PDF count
                        // as the same file.
                        if (fileCollection.Where(x => x.fileName.ToLower().Equals(chosenFile.FileName.ToLower())).Any())
                        {
                            await DisplayAlert("Alert", "Duplicate file, please select different one", "Ok");
                            return;
                        }
                        // The last dot-separated part is lowercased and prefixed with a dot, so
                        // Scan.Final.PDF becomes .pdf. A name with no dot is compared whole and
                        // unchanged.
                        var chosenExtensionFile = chosenFile.FileName.Split('.');
                        var lastIndex = chosenExtensionFile.Length - 1;
                        if (chosenExtensionFile.Length > 1)
                        {
                            chosenExtensionFile[lastIndex] = "." + chosenExtensionFile[lastIndex].ToLower();
                        }
                        if (!AllowedFileExtensions.Contains(chosenExtensionFile[lastIndex]))
                        {
                            await DisplayAlert("Alert", "File type not allowed to upload!", "Ok");
                            return;
                        }
                        // The size tested is the new file plus every held file. With a 1000 kb
                        // limit, holding 614400 bytes and picking 512000 gives 1126400 / 1024 =
                        // 1100, which is refused.
                        double file_size = 0.00;
                        file_size = chosenFile.DataArray.Length;
                        if (fileCollection != null && fileCollection.Count > 0)
                        {
                            file_size = file_size + fileCollection.Sum(x => x.fileData.Length);
                        }
                        // kb divides the byte total by 1024 and mb by 1048576; a metric other than
                        // these two skips the size check entirely.
                        if (fileSizeMetric.ToLower() == "kb")
                        {
                            file_size = file_size / 1024;
                            if (file_size > maxFileSize)
                            {
                                file_size = 0.00;
                                await DisplayAlert("Alert", "Maximum upload file size exceeded", "Ok");
                                return;
                            }
                        }
                        if (fileSizeMetric.ToLower() == "mb")
                        {
                            file_size = file_size / 1048576;
                            if (file_size > maxFileSize)
                            {
                                file_size = 0.00;
                                await DisplayAlert("Alert", "Maximum upload file size exceeded", "Ok");
                                return;

                            }
                        }
                        // The row and its bin button carry the file name as ClassId, which
                        // ImgBtn_Clicked uses to remove both the row and the matching
                        // fileCollection entry.
                        StackLayout stackLayout = new StackLayout { Orientation = StackOrientation.Horizontal, ClassId = chosenFile.FileName };
                        _chosenFileAttributes.fileName = chosenFile.FileName;
                        stackLayout.Children.Add(
                                      new Label
                                      {
                                          Text = chosenFile.FileName,
                                          HorizontalOptions = LayoutOptions.CenterAndExpand,
                                          FontSize = 13
                                      }
                                  );
                        var imgBtn = new ImageButton
                        {
                            Source = "bin.png",
                            HeightRequest = 15,
                            HorizontalOptions = LayoutOptions.CenterAndExpand,
                            WidthRequest = 15,
                            ClassId = chosenFile.FileName,
                            BackgroundColor = Color.Transparent
                        };
                        imgBtn.Clicked += ImgBtn_Clicked;

                        stackLayout.Children.Add(
                                                 imgBtn
                                                 );
                        _fileLayout.Children.Add(stackLayout);

                        Models.InvoiceClaimModel.FileHolder fileData = new Models.InvoiceClaimModel.FileHolder
                        {
                            fileData = chosenFile.DataArray,
                            fileName = chosenFile.FileName
                        };
                        fileCollection.Add(fileData);
                        _fileBox.BackgroundColor = Color.DarkOrange;
                        _fileBox.Orientation = StackOrientation.Vertical;
                        _fileBox.HorizontalOptions = LayoutOptions.FillAndExpand;
                        _fileBox.VerticalOptions = LayoutOptions.Start;
                    }
                    else
                    {
                        return;
                    }

                }


            }
            catch (Exception e)
            {
            }
        }

        /// <summary>
        /// Removes the first fileCollection entry and the first _fileLayout row whose name equals
        /// the button's ClassId exactly. Picking refuses names that differ only in case, so each
        /// held name occurs once.
        /// </summary>
        private void ImgBtn_Clicked(object sender, EventArgs e)
        {
            var btn = sender as ImageButton;


            var item = fileCollection.Where(x => x.fileName.Equals(btn.ClassId)).FirstOrDefault();
            fileCollection.Remove(item);
            var lt = _fileLayout.Children.Where(x => x.ClassId == btn.ClassId).FirstOrDefault();
            _fileLayout.Children.Remove(lt);
            UserDialogs.Instance.Toast("File Removed");
        }
        /// <summary>
        /// Adds a new product row only when the current last line has product, quantity and value
        /// all set. With no line left (every row deleted) it just adds a new row.
        /// </summary>
        private void addSKU_Clicked(object sender, EventArgs e)
        {
            // The deletion flag is cleared on every press.
            if (isLineItemDeleted)
            {
                isLineItemDeleted = false;
            }
            // With every row deleted, a new row is added without any completeness check.
            if (requestPayLoad.salesLineItems.Count == 0)
            {
                OuterLayout.Children.Add(buildSkuClaimFields(true));
                return;
            }
            // The last payload item becomes _lineItem, which Submit_Clicked may append again.
            _lineItem = requestPayLoad.salesLineItems[requestPayLoad.salesLineItems.ToList().Count() - 1];
            if (string.IsNullOrEmpty(_lineItem.product) || string.IsNullOrEmpty(_lineItem.quantity) || string.IsNullOrEmpty(_lineItem.value))
            {
                UserDialogs.Instance.Alert("Please fill all line item data", "Alert", "Ok");
                return;
            }
            if (requestPayLoad.salesLineItems == null)
            {
                requestPayLoad.salesLineItems = new List<SalesLineItem>();
                requestPayLoad.salesLineItems.Add(new SalesLineItem());
            }
            // Rows added from here carry a visible delete button.
            OuterLayout.Children.Add(buildSkuClaimFields(true));

        }


        /// <summary>
        /// Reads and writes FieldNameProperty through the BindableObject value store.
        /// </summary>
        public string FieldName
        {
            get { return (string)GetValue(FieldNameProperty); }
            set { SetValue(FieldNameProperty, value); }
        }
        /// <summary>
        /// Builds a labelled text entry whose ClassId is the field's destination; typing writes the
        /// text into the matching attribute through SetData.
        /// </summary>
        public StackLayout SetEntryLayout(FieldArray data)
        {
            StackLayout stackLayout = new StackLayout { Orientation = StackOrientation.Vertical };

            Entry entry = new Entry { HorizontalOptions = LayoutOptions.FillAndExpand, ClassId = data.destination };
            entry.TextChanged += (sender, e) =>
            {
                var id = ((Entry)sender).ClassId;
                // Only non-empty text is written, so clearing the entry leaves the last non-empty
                // value in the attribute.
                if (entry.Text.Length > 0)
                {
                    var value = entry.Text;
                    SetData(entry.ClassId, value);
                }
            };

            Label label = new Label { HorizontalOptions = LayoutOptions.FillAndExpand, Text = data.destination, FontAttributes = FontAttributes.Bold, TextColor = Color.DarkOrange };
            stackLayout.Children.Add(label);
            stackLayout.Children.Add(entry);


            return stackLayout;
        }

        /// <summary>
        /// Writes the value into the first attribute whose destination equals the key exactly. With
        /// no match nothing changes; with duplicate destinations only the first receives values.
        /// </summary>
        private void SetData(string ClassId, string value)
        {
            if (requestPayLoad.attributes.Where(x => x.destination.Equals(ClassId)).Any())
            {
                requestPayLoad.attributes.Where(x => x.destination.Equals(ClassId)).FirstOrDefault().valueAsString = value;
            }

        }

        public StackLayout SetEntryNumberLayout(FieldArray data)
        {
            StackLayout stackLayout = new StackLayout { Orientation = StackOrientation.Vertical };

            Entry entry = new Entry { HorizontalOptions = LayoutOptions.FillAndExpand, Keyboard = Keyboard.Numeric, ClassId = data.destination };
            entry.TextChanged += (sender, e) =>
            {
                var newValue = (Entry)sender;

                // Dots are removed so only whole numbers are stored: typing 12.5 leaves 125.
                // Setting Text raises TextChanged again, and that inner call stores the cleaned
                // text before this one stores it too.
                if (e.NewTextValue.Contains("."))
                {
                    entry.Text = entry.Text.Replace(".", "");
                }
                if (entry.Text.Length > 0)
                {
                    SetData(entry.ClassId, entry.Text);
                }
            };
            Label label = new Label { HorizontalOptions = LayoutOptions.FillAndExpand, Text = data.destination, FontAttributes = FontAttributes.Bold, TextColor = Color.DarkOrange };
            stackLayout.Children.Add(label);
            stackLayout.Children.Add(entry);


            return stackLayout;
        }

        /// <summary>
        /// Builds the fixed date-of-sale picker and invoice-number entry, which write to dateOfSale
        /// and invoiceNumber on the payload rather than to an attribute.
        /// </summary>
        public StackLayout SetMandatoryOfflineFields()
        {
            Label label = new Label { HorizontalOptions = LayoutOptions.FillAndExpand, Text = "Date Of Sale", FontAttributes = FontAttributes.Bold, TextColor = Color.DarkOrange };

            CustomDatePicker _DateOfSale = new CustomDatePicker();
            _DateOfSale.PlaceHolder = "    ";
            _DateOfSale.MaximumDate = DateTime.Today;
            // With maxDaysAllowedForClaim at 30, the earliest selectable date is 30 days before
            // today. The value is read here, so the configuration must already be loaded.
            _DateOfSale.MinimumDate = DateTime.Today.AddDays(-maxDaysAllowedForClaim);
            _DateOfSale.Format = "yyyy-MM-dd";
            _DateOfSale._originalFormat = "yyyy-MM-dd";
            _DateOfSale.NullableDate = null;
            _DateOfSale.DateSelected += _dateOfSale_DateSelected;
            _DateOfSale.Focused += _dateOfSale_Focused;

            Label labe3 = new Label { HorizontalOptions = LayoutOptions.FillAndExpand, Text = "Invoice Number", FontAttributes = FontAttributes.Bold, TextColor = Color.DarkOrange };
            Entry _InvoiceEntry = new Entry { HorizontalOptions = LayoutOptions.FillAndExpand, FontAttributes = FontAttributes.Bold };

            _InvoiceEntry.TextChanged += (sender, e) =>
            {
                // Every change is copied, including clearing the entry, so an emptied entry makes
                // Submit_Clicked refuse.
                requestPayLoad.invoiceNumber = _InvoiceEntry.Text;
            };
            StackLayout stackLayout = new StackLayout { Orientation = StackOrientation.Vertical };

            stackLayout.Children.Add(label);
            stackLayout.Children.Add(_DateOfSale);
            stackLayout.Children.Add(labe3);
            stackLayout.Children.Add(_InvoiceEntry);

            return stackLayout;
        }

        /// <summary>
        /// Storing the picker's current date on focus gives dateOfSale a value even if the user
        /// keeps the date shown.
        /// </summary>
        private void _dateOfSale_Focused(object sender, FocusEventArgs e)
        {
            var _DateOfSale = sender as DatePicker;
            requestPayLoad.dateOfSale = _DateOfSale.Date.ToString("yyyy-MM-ddTHH:mm:ss.fffZ");
        }

        private void _dateOfSale_DateSelected(object sender, DateChangedEventArgs e)
        {
            // T and Z are not format specifiers and are written literally; the picked value is
            // formatted as it is, without conversion to UTC.
            var tr = "yyyy-MM-ddTHH:mm:ss.fffZ";
            requestPayLoad.dateOfSale = e.NewDate.ToString(tr);
        }

        public StackLayout SetEntryDecimalLayout(FieldArray data)
        {
            StackLayout stackLayout = new StackLayout { Orientation = StackOrientation.Vertical };

            Entry entry = new Entry { HorizontalOptions = LayoutOptions.FillAndExpand, Keyboard = Keyboard.Numeric, ClassId = data.destination };


            // Decimal fields are stored on losing focus rather than on each keystroke, so a value
            // reaches the payload only after the entry loses focus, empty text included.
            entry.Unfocused += (sender, e) =>
            {
                var Id = ((Entry)sender).ClassId;
                var value = entry.Text;
                SetData(entry.ClassId, value);
            };
            Label label = new Label { HorizontalOptions = LayoutOptions.FillAndExpand, Text = data.destination, FontAttributes = FontAttributes.Bold, TextColor = Color.DarkOrange };
            stackLayout.Children.Add(label);
            stackLayout.Children.Add(entry);


            return stackLayout;
        }
        /// <summary>
        /// Sends AllowLandscape through MessagingCenter with this page as sender each time the page
        /// appears; OnDisappearing sends PreventLandscape.
        /// </summary>
        protected override void OnAppearing()
        {
            base.OnAppearing();
            MessagingCenter.Send(this, "AllowLandscape");

        }

        protected override void OnDisappearing()
        {

            base.OnDisappearing();
            MessagingCenter.Send(this, "PreventLandscape");
        }

        /// <summary>
        /// Returning true stops the default back navigation once the home page has been launched.
        /// </summary>
        protected override bool OnBackButtonPressed()
        {
            LeftDrawerPage.Current.LaunchHomePage();

            return true;
        }

        public StackLayout SetEntryEmailLayout(FieldArray data)
        {
            StackLayout stackLayout = new StackLayout { Orientation = StackOrientation.Vertical };

            // This entry's key is the field's destination, which SetData matches against the
            // attributes.
            Entry entry = new Entry { HorizontalOptions = LayoutOptions.FillAndExpand, Keyboard = Keyboard.Email, ClassId = data.destination };

            // Email values are written on every change, empty text included.
            entry.TextChanged += (sender, e) =>
            {
                var id = ((Entry)sender).ClassId;
                var value = entry.Text;
                SetData(entry.ClassId, value);
            };
            Label label = new Label { HorizontalOptions = LayoutOptions.FillAndExpand, Text = data.destination, FontAttributes = FontAttributes.Bold, TextColor = Color.DarkOrange };
            stackLayout.Children.Add(label);
            stackLayout.Children.Add(entry);


            return stackLayout;
        }


        #region 

        /// <summary>
        /// Builds one line-item row and its SalesLineItem. With false, salesLineItems is replaced
        /// by a single new item for the first row; with true, an item is appended. The new item's
        /// itemToDelete becomes the row key: the row's ClassId is InvoiceLineItem plus the key, and
        /// the picker, entries and delete button carry the key itself so each handler finds its own
        /// item.
        /// </summary>
        public StackLayout buildSkuClaimFields(Boolean showDeleteBtn)
        {

            noOfLineItems++;
            totalSaleLineItem++;
            var itemToDelete = string.Empty;
            if (!showDeleteBtn)
            {
                requestPayLoad.salesLineItems = new List<SalesLineItem>();
                requestPayLoad.salesLineItems.Add(new SalesLineItem());
            }
            else
            {
                requestPayLoad.salesLineItems.Add(new SalesLineItem());
            }
            itemToDelete = requestPayLoad.salesLineItems.Last().itemToDelete;
            var stackLayout = new StackLayout { ClassId = "InvoiceLineItem" + itemToDelete, Orientation = StackOrientation.Horizontal, Spacing = 10 };
            // Picker items follow _ProductList order, so SelectedIndex maps straight back to the
            // product whose id is stored.
            var _productPicker = new Picker
            {
                Title = "Product",
                ItemsSource = _ProductList.Select(x => x.externalIdentifier).ToList(),
                ClassId = itemToDelete,
                HorizontalOptions = LayoutOptions.FillAndExpand
            };
            var _ValueEntry = new Entry { Placeholder = "Value", ClassId = itemToDelete, HorizontalOptions = LayoutOptions.FillAndExpand, Keyboard = Keyboard.Numeric };
            Entry _QuantityEntry = new Entry { Placeholder = "Quantity", ClassId = itemToDelete, Keyboard = Keyboard.Numeric, HorizontalOptions = LayoutOptions.FillAndExpand };
            _QuantityEntry.TextChanged += (sender, e) =>
            {
                var newValue = (Entry)sender;

                // Quantity drops dots like the integer fields, so 2.5 becomes 25.
                if (e.NewTextValue.Contains("."))
                {
                    _QuantityEntry.Text = _QuantityEntry.Text.Replace(".", "");
                }
                // First() takes the item whose key equals this entry's ClassId; the text is stored
                // as it is, even when empty.
                requestPayLoad.salesLineItems.Where(x => x.itemToDelete.Equals(_QuantityEntry.ClassId)).First().quantity = _QuantityEntry.Text;
            };
            _ValueEntry.TextChanged += (sender, e) =>
            {
                requestPayLoad.salesLineItems.Where(x => x.itemToDelete.Equals(_ValueEntry.ClassId)).First().value = _ValueEntry.Text;
            };

            _productPicker.Focused += _productPicker_Focused;

            _productPicker.SelectedIndexChanged += (sender, e) =>
            {
                // The product id is stored, not the externalIdentifier shown in the picker.
                var _productID = _ProductList[_productPicker.SelectedIndex].id;
                requestPayLoad.salesLineItems.Where(x => x.itemToDelete.Equals(_productPicker.ClassId)).First().product = _productID;

            };

            var imgBtnDlt = new ImageButton
            {
                BackgroundColor = Color.Transparent,
                Source = "bin.png",
                ClassId = itemToDelete,
                Margin = new Thickness(-10, 0, 0, 0),
                HeightRequest = 20,
                WidthRequest = 20,
                HorizontalOptions = LayoutOptions.Start
            };

            // Deleting finds the row by its InvoiceLineItem ClassId. If the payload item cannot be
            // found, the flag is reset, but the row is still removed and noOfLineItems still
            // decremented.
            imgBtnDlt.Clicked += (sender, e) =>
            {
                var imgBtn = sender as ImageButton;
                var _lineItemtoRemove = "InvoiceLineItem" + imgBtn.ClassId;
                var itemToRemove = OuterLayout.Children.Where(x => x.ClassId != null && x.ClassId.Equals(_lineItemtoRemove)).FirstOrDefault();
                if (itemToRemove != null)
                {
                    if (requestPayLoad.salesLineItems != null)
                    {
                        try
                        {
                            isLineItemDeleted = true;

                            var _itemLine = requestPayLoad.salesLineItems.Where(x => x.itemToDelete.Equals(imgBtn.ClassId)).First();
                            requestPayLoad.salesLineItems.Remove(_itemLine);
                        }
                        catch (Exception erx) { isLineItemDeleted = false; }
                    }
                    OuterLayout.Children.Remove(itemToRemove);
                    noOfLineItems--;

                    UserDialogs.Instance.Toast("Line item deleted");
                }
            };
            stackLayout.Children.Add(_productPicker);
            stackLayout.Children.Add(_ValueEntry);
            stackLayout.Children.Add(_QuantityEntry);
            if (showDeleteBtn)
            {
                stackLayout.Children.Add(imgBtnDlt);
            }
            else
            {
                // The first row's button gets an empty source, so it shows no bin icon.
                imgBtnDlt.Source = "";
                stackLayout.Children.Add(imgBtnDlt);
            }

            if (!string.IsNullOrEmpty(requestPayLoad.invoiceNumber) && requestPayLoad.salesLineItems.Count == 0)
            {
                requestPayLoad.salesLineItems.Add(_lineItem);
            }
            return stackLayout;
        }

        /// <summary>
        /// When the picker gains focus with nothing chosen, the first product's id is stored, so
        /// the line item has a product even if the user closes the picker without choosing.
        /// </summary>
        private void _productPicker_Focused(object sender, FocusEventArgs e)
        {
            var _productPicker = sender as Picker;
            if (_productPicker.SelectedIndex == -1)
            {
                var _productID = _ProductList[0].id;
                requestPayLoad.salesLineItems.Where(x => x.itemToDelete.Equals(_productPicker.ClassId)).First().product = _productID;
                return;
            }

            var _productID2 = _ProductList[_productPicker.SelectedIndex].id;
            requestPayLoad.salesLineItems.Where(x => x.itemToDelete.Equals(_productPicker.ClassId)).First().product = _productID2;
        }

        #endregion
    }
}
