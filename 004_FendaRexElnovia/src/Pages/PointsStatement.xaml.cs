/*
 * Shows one user's points statement as an "Earned" or "Redeemed" list, loaded from
 * App.servicesClient and re-sortable by date, description or points. Both constructors set up the
 * filter fields. OnAppearing then calls fetchPointsStatementList, which holds the shared busy
 * flag, the loading overlay and the two list properties for the whole request. The tab taps reload
 * the list through that same method. The three header taps flip an arrow's ClassId to pick a
 * direction. They either reorder the rows in memory (filtered pages that have rows) or ask the
 * service for a sorted list.
 */
using System;
using System.Collections.ObjectModel;
using System.Linq;
using System.Net;
using System.Threading.Tasks;
using FendaRex.Elnovia.Models;
using Newtonsoft.Json;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace FendaRex.Elnovia.Pages
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class PointsStatement : ContentPage
    {
        /// <summary>
        /// Set from totalNumberOfItems after each non-empty load or server sort.
        /// </summary>
        public int totalItems;
        /// <summary>
        /// Either "Earned" or "Redeemed". It is sent with every fetch and server sort, and passed
        /// on to FilterPoints.
        /// </summary>
        public string fetchType;
        /// <summary>
        /// Set by whichever header tap ran last, just before the sort that uses it.
        /// </summary>
        public bool sortAscending;
        public int totalItemsCount { get; set; }
        /// <summary>
        /// Set to true at the start of fetchPointsStatementList; every exit path of that method
        /// sets it back to false. While it is true, the two tab taps return at once, so a tab
        /// switch cannot start a second fetch over a running one.
        /// </summary>
        public bool _isFetchingData { get; set; }
        /// <summary>
        /// The six filter fields start as empty strings, so a page built with the parameterless
        /// constructor sends "" for every filter.
        /// </summary>
        public string _dtfrom { get; set; } = "";
        public string _dtTo { get; set; } = "";
        public string _promotionID { get; set; } = "";
        public string _remarks { get; set; } = "";
        public string _pointsFrom { get; set; } = "";
        public string _pointsTo { get; set; } = "";
        /// <summary>
        /// True only for pages built from filter values. When true and rows are loaded, the header
        /// taps sort locally instead of calling SortPointsStatement.
        /// </summary>
        public bool isFilteredResult { get; set; } = false;

        public ObservableCollection<PointsStatementItem> _pointsStatementListSource { get; set; }

        /// <summary>
        /// Holds the rows from the last successful load or sort. The in-memory sorts read from it
        /// and write their result back, so each sort starts from the previous order.
        /// </summary>
        public ObservableCollection<PointsStatementItem> pointsStatementListSource
        {
            get { return _pointsStatementListSource; }
            set { 
                _pointsStatementListSource = value;
                OnPropertyChanged("pointsStatementListSource");
            }
        }

        /// <summary>
        /// Unfiltered entry point: binds the page to itself and opens on the Earned list with no
        /// filters.
        /// </summary>
        public PointsStatement()
        {
            InitializeComponent();
            BindingContext = this;
            fetchType = "Earned";
            isFilteredResult = false;
        }

        /// <summary>
        /// Filtered entry point: stores the filter values, sets isFilteredResult, and colours the
        /// tab that matches _fetchType.
        /// </summary>
        public PointsStatement(string dtFrom, string dtTo, string promotionID, string pointsFrom, string pointsTo, string remarks, string _fetchType, int itemsPerPage)
		{
			InitializeComponent();
            isFilteredResult = true;
            this.BindingContext = this;

            _dtfrom = dtFrom;
            _dtTo = dtTo;
            _promotionID = promotionID;
            // A null remark becomes "" so the request always gets a string. The other filter
            // values are stored exactly as passed.
            if (remarks != null)
            {
                _remarks = remarks;
            }
            else
            {
                _remarks = "";
            }
            _pointsFrom = pointsFrom;
            _pointsTo = pointsTo;
            fetchType = _fetchType;

            // Any value other than "Redeemed" highlights the Earned tab, though fetchType keeps
            // the value passed in.
            if(fetchType == "Redeemed")
            {
                earnedTab.BackgroundColor = Color.Transparent;
                redeemedFrame.BackgroundColor = Color.Cornsilk;
            }
            else
            {
                redeemedFrame.BackgroundColor = Color.Transparent;
                earnedTab.BackgroundColor = Color.LightGreen;
            }
            // Starts the date arrow at "arrowDown", so the first date tap on a filtered page sorts
            // ascending.
            arrowDate.ClassId = "arrowDown";

		}
		  
        private ObservableCollection<PointsStatementItem> _listData { get; set; }
        
        /// <summary>
        /// Raises change notification on each set. Every load and sort writes here first and then
        /// copies the result into pointsStatementListSource.
        /// </summary>
        public ObservableCollection<PointsStatementItem> ListData
        {
            get { return _listData; }
            set
            {
                _listData = value;
                OnPropertyChanged("ListData");
            }


        }
        /// <summary>
        /// Earned tab tap: highlights Earned, clears Redeemed, and reloads with the stored filters.
        /// </summary>
        async void TapGestureRecognizer_Tapped(object sender, System.EventArgs e)
        {
            // Ignores the tap while a fetch is running, so the tab colours and fetchType stay as
            // they are.
            if (_isFetchingData)
            {
                return;
            }

            earnedTab.BackgroundColor = Color.LightGreen;
            redeemedFrame.BackgroundColor = Color.Transparent;
            fetchType = "Earned";
            // Passes 100000 as the page size, against 10000 for the Redeemed tab and 10 in
            // OnAppearing.
            await fetchPointsStatementList(_dtfrom, _dtTo, _promotionID, _pointsFrom, _pointsTo, _remarks, 100000, fetchType);


        }

        /// <summary>
        /// Redeemed tab tap: the same flow as the Earned tap, but with the Cornsilk highlight and
        /// fetchType "Redeemed".
        /// </summary>
        async void TapGestureRecognizer_Tapped_1(object sender, System.EventArgs e)
        {
            if (_isFetchingData)
            {
                return;
            }

            redeemedFrame.BackgroundColor = Color.Cornsilk;
            fetchType = "Redeemed";
            earnedTab.BackgroundColor = Color.Transparent;
            await fetchPointsStatementList(_dtfrom, _dtTo, _promotionID, _pointsFrom, _pointsTo, _remarks, 10000, fetchType);
            

        }

        /// <summary>
        /// Shared loader used by OnAppearing and both tabs. It shows the overlay, awaits the
        /// service, then ends in one of five states: rows shown, "no data" shown, non-OK alert,
        /// assignment failure alert, or exception alert. Each of these ends by clearing the busy
        /// flag and restoring the white background.
        /// </summary>
        async Task fetchPointsStatementList(string dtFrom, string dtTo, string promotionID, string pointsFrom, string pointsTo, string remarks, int itemsPerpage, string fetchType)
        {
            try
            {
                // Set before the first await, so a tab tap during the request sees the page as
                // busy.
                _isFetchingData = true;
                pointsStatementList.IsVisible = false;
                indicatorLayout.IsVisible = true;
                arrowPoints.IsVisible = false;
                arrowDesc.IsVisible = false;
                nodataStack.IsVisible = false;
                // A negative top margin lifts the indicator 20 units while the header is hidden.
                indicatorLayout.Margin = new Thickness(0, -20, 0, 0);
                // An eight-digit hex value sets a translucent dark background behind the indicator
                // during the request. Each exit path resets it to white.
                Content.BackgroundColor = Color.FromHex("#50000000");
                headerGrid.IsVisible = false;
                // The page size is the last argument here, although it is the seventh parameter of
                // this method.
                var response = await App.servicesClient.GetPointsStatementList(dtFrom, dtTo, promotionID, pointsFrom, pointsTo, remarks, fetchType, itemsPerpage);

                // Only an OK response loads rows. For any other status, the overlay is hidden and
                // an alert is shown.
                if (response.StatusCode == HttpStatusCode.OK)
                {
                    // A null or empty item list is treated as "no data" rather than as an error.
                    var pointsResponse = JsonConvert.DeserializeObject<PointsStatementList>(response.Content);
                    if (pointsResponse != null && pointsResponse.items != null && pointsResponse.items.Count > 0)
                    {
                        // Catches any exception raised while assigning ListData, including from
                        // its change notification. It then restores the page and stops before
                        // pointsStatementListSource is touched.
                        try
                        {
                            ListData = pointsResponse.items;
                        }
                        catch(Exception ex)
                        {
                            _isFetchingData = false;
                            indicatorLayout.IsVisible = false;
                            Content.BackgroundColor = Color.White;
                            headerGrid.IsVisible = true;
                            await DisplayAlert("Alert", "Something went wrong! Please try again later!", "Ok");
                            return;
                        }

                        totalItems = pointsResponse.totalNumberOfItems;

                        // Copying to pointsStatementListSource is what the in-memory header sorts
                        // later read from.
                        pointsStatementListSource = ListData;

                        nodataStack.IsVisible = false;

                        pointsStatementList.IsVisible = true;
                        headerGrid.IsVisible = true;
                        indicatorLayout.IsVisible = false;

                        _isFetchingData = false;
                        Content.BackgroundColor = Color.White;
                    }
                    else
                    {
                        // The empty case resets ListData to an empty collection but leaves
                        // pointsStatementListSource as it was.
                        ListData = new ObservableCollection<PointsStatementItem>();
                        pointsStatementList.IsVisible = false;
                        Content.BackgroundColor = Color.White;
                        nodataStack.IsVisible = true;
                        headerGrid.IsVisible = true;
                        _isFetchingData = false;
                        indicatorLayout.IsVisible = false;

                    }



                }
                else
                {
                    _isFetchingData = false;
                    indicatorLayout.IsVisible = false;
                    Content.BackgroundColor = Color.White;
                    headerGrid.IsVisible = true;
                    await DisplayAlert("Alert", "Something went wrong! Please try again later!", "Ok");
                }
            }
            catch (Exception ee)
            {
                // Unlike the non-OK path, this alert shows the exception's own message instead of
                // the generic text.
                _isFetchingData = false;
                indicatorLayout.IsVisible = false;
                headerGrid.IsVisible = true;
                Content.BackgroundColor = Color.White;
                await DisplayAlert("Alert", ee.Message, "Ok");
                return;
            }
        }

        /// <summary>
        /// Returning true marks the back press as handled, so this page is not popped the default
        /// way; HomePage on the current app is called instead.
        /// </summary>
        protected override bool OnBackButtonPressed()
        {
            
            App.Current.HomePage();
            return true;
        }

        /// <summary>
        /// Opens FilterPoints with the tab that is showing now.
        /// </summary>
        async void TlbrItem_Clicked(Object sender, EventArgs e)
        {
            
            await Navigation.PushAsync(new FilterPoints(fetchType));

        }

        /// <summary>
        /// Runs each time the page appears, so it reloads with the stored filter fields and a page
        /// size of 10.
        /// </summary>
        protected override async void OnAppearing()
        {
            base.OnAppearing();
            try
            {
                // Each tab gets half the pixel width; for example, a 1080-pixel-wide screen gives
                // each tab a WidthRequest of 540.
                Size _screenSize = Device.Info.PixelScreenSize;

                earnedTab.WidthRequest = _screenSize.Width / 2;

                redeemedFrame.WidthRequest = _screenSize.Width / 2;
                await fetchPointsStatementList(_dtfrom, _dtTo, _promotionID, _pointsFrom, _pointsTo, _remarks, 10, fetchType);
            }
            catch (Exception ex)
            {
                await DisplayAlert("Error", ex.Message, "Ok");
            }

        }

        /// <summary>
        /// Date header tap. It shows only the date arrow and toggles its direction, then sorts
        /// locally or asks the service for a date-ordered list.
        /// </summary>
        async void TapGestureRecognizer_Tapped_2(System.Object sender, System.EventArgs e)
        {

            try
            {
                // Clears the bound rows before sorting. Both branches below assign ListData again.
                ListData = null;
                arrowDesc.IsVisible = false;
                arrowPoints.IsVisible = false;
                arrowDate.IsVisible = true;
                // Resetting the other arrows to "arrowDown" means the first tap on a different
                // column always sorts ascending.
                arrowDesc.ClassId = "arrowDown";
                arrowPoints.ClassId = "arrowDown";
                // "arrowDown" flips to ascending with an up arrow. Any other ClassId, including
                // one never set, flips to descending. So on a filtered page, tap one sorts
                // ascending and tap two sorts descending.
                if (arrowDate.ClassId == "arrowDown")
                {
                    arrowDate.ClassId = "arrowUp";
                    sortAscending = true;
                    arrowDate.Source = "ic_keyboard_arrow_up_white_24dp.png";
                }
                else
                {
                    arrowDate.ClassId = "arrowDown";
                    sortAscending = false;
                    arrowDate.Source = "ic_keyboard_arrow_down_white_24dp.png";
                }

                // The && stops Count from being read when isFilteredResult is false. Unfiltered
                // pages always go to the server sort.
                if(isFilteredResult && pointsStatementListSource.Count > 0)
                {
                    if (sortAscending)
                    {
                        // OrderBy is a stable sort, so rows with equal dates keep their earlier
                        // relative order. The result is a new collection, not a reordering in
                        // place.
                        ListData = new ObservableCollection<PointsStatementItem>(pointsStatementListSource.OrderBy(x => x.date).ToList());
                    }
                    else
                    {
                        ListData = new ObservableCollection<PointsStatementItem>(pointsStatementListSource.OrderByDescending(x => x.date).ToList());
                    }
                    // Writing the sorted copy back makes the next local sort start from this
                    // order.
                    pointsStatementListSource = ListData;
                    nodataStack.IsVisible = false;

                    pointsStatementList.IsVisible = true;
                    headerGrid.IsVisible = true;
                    indicatorLayout.IsVisible = false;

                    _isFetchingData = false;
                    Content.BackgroundColor = Color.White;
                    indicatorLayout.IsVisible = false;
                    return;
                }

                // The indicator is shown only on the server path here. The description and points
                // handlers show it before choosing a path.
                indicatorLayout.IsVisible = true;
                // The server sort sends only the direction, the column name and fetchType. None of
                // the stored filter fields are passed.
                var response = await App.servicesClient.SortPointsStatement(sortAscending, "Date", fetchType);

                if (response.StatusCode == HttpStatusCode.OK)
                {
                    var pointsResponse = JsonConvert.DeserializeObject<PointsStatementList>(response.Content);
                    if (pointsResponse != null && pointsResponse.items != null && pointsResponse.items.Count > 0)
                    {

                        try
                        {
                            ListData = pointsResponse.items;
                            // Null descriptions from the server become "" on each returned item.
                            // Rows loaded by fetchPointsStatementList are not normalised this way.
                            foreach (var item in ListData)
                            {
                                if (item.description == null)
                                {
                                    item.description = string.Empty;
                                }
                            }
                        }
                        catch (Exception ex)
                        {
                            indicatorLayout.IsVisible = false;
                            _isFetchingData = false;
                            indicatorLayout.IsVisible = false;
                            Content.BackgroundColor = Color.White;
                            headerGrid.IsVisible = true;
                            await DisplayAlert("Alert", "Something went wrong! Please try again later!", "Ok");
                            return;
                        }

                        totalItems = pointsResponse.totalNumberOfItems;

                        pointsStatementListSource = ListData;

                        nodataStack.IsVisible = false;

                        pointsStatementList.IsVisible = true;
                        headerGrid.IsVisible = true;
                        indicatorLayout.IsVisible = false;

                        _isFetchingData = false;
                        Content.BackgroundColor = Color.White;
                        indicatorLayout.IsVisible = false;
                    }
                    else
                    {
                        ListData = new ObservableCollection<PointsStatementItem>();
                        pointsStatementList.IsVisible = false;
                        Content.BackgroundColor = Color.White;
                        nodataStack.IsVisible = true;
                        headerGrid.IsVisible = true;
                        _isFetchingData = false;
                        indicatorLayout.IsVisible = false;

                    }



                }
                else
                {
                    // A non-OK sort response hides only the indicator; the header and background
                    // are left as they were.
                    indicatorLayout.IsVisible = false;
                    await DisplayAlert("Alert", "Something went wrong! Please try again later!", "Ok");
                }
            }
            catch (Exception ex)
            {
                // Any exception in the handler, including one from a null
                // pointsStatementListSource, ends here with the generic alert.
                indicatorLayout.IsVisible = false;
                headerGrid.IsVisible = true;
                Content.BackgroundColor = Color.White;
                await DisplayAlert("Alert", "Something went wrong! Please try again later!", "Ok");
                return;
            }



        }

        /// <summary>
        /// Description header tap: the same toggle and local-or-server flow as the date tap, keyed
        /// on description.
        /// </summary>
        async void TapGestureRecognizer_Tapped_3(Object sender, EventArgs e)
        {
            try
            {
                // The indicator is raised before the path is chosen. The local branch hides it
                // again right after sorting.
                indicatorLayout.IsVisible = true;
                arrowDesc.IsVisible = true;
                arrowPoints.IsVisible = false;
                arrowDate.IsVisible = false;
                arrowDate.ClassId = "arrowDown";
                arrowPoints.ClassId = "arrowDown";
                // The toggle follows the same rule as the date arrow: "arrowDown" means ascending
                // next, anything else means descending.
                if(arrowDesc.ClassId == "arrowDown")
                {
                    arrowDesc.ClassId = "arrowUp";
                    sortAscending = true;
                    arrowDesc.Source = "ic_keyboard_arrow_up_white_24dp.png";
                }
                else
                {
                    arrowDesc.ClassId = "arrowDown";
                    sortAscending = false;
                    arrowDesc.Source = "ic_keyboard_arrow_down_white_24dp.png";
                }


                if (isFilteredResult && pointsStatementListSource.Count > 0)
                {
                    if (sortAscending)
                    {
                        // Strings are compared with the default comparer, which puts null
                        // descriptions before any text. Null descriptions in fetched rows
                        // therefore sort first when ascending.
                        ListData = new ObservableCollection<PointsStatementItem>(pointsStatementListSource.OrderBy(x => x.description).ToList());
                    }
                    else
                    {
                        ListData = new ObservableCollection<PointsStatementItem>(pointsStatementListSource.OrderByDescending(x => x.description).ToList());
                    }
                    pointsStatementListSource = ListData;
                    nodataStack.IsVisible = false;

                    pointsStatementList.IsVisible = true;
                    headerGrid.IsVisible = true;
                    indicatorLayout.IsVisible = false;

                    _isFetchingData = false;
                    Content.BackgroundColor = Color.White;
                    indicatorLayout.IsVisible = false;
                    return;
                }

                // Only the sort key "description" differs from the date handler's request.
                var response = await App.servicesClient.SortPointsStatement(sortAscending, "description", fetchType);

                if (response.StatusCode == HttpStatusCode.OK)
                {
                    var pointsResponse = JsonConvert.DeserializeObject<PointsStatementList>(response.Content);
                    if (pointsResponse != null && pointsResponse.items != null && pointsResponse.items.Count > 0)
                    {
                        try
                        {
                            ListData = pointsResponse.items;
                            // Null descriptions are replaced so later local description sorts
                            // compare plain strings.
                            foreach (var item in ListData)
                            {
                                if (item.description == null)
                                {
                                    item.description = string.Empty;
                                }
                            }
                        }
                        catch (Exception ex)
                        {
                            indicatorLayout.IsVisible = false;
                            _isFetchingData = false;
                            indicatorLayout.IsVisible = false;
                            Content.BackgroundColor = Color.White;
                            headerGrid.IsVisible = true;
                            await DisplayAlert("Alert", "Something went wrong! Please try again later!", "Ok");
                            return;
                        }
                        totalItems = pointsResponse.totalNumberOfItems;

                        pointsStatementListSource = ListData;

                        nodataStack.IsVisible = false;

                        pointsStatementList.IsVisible = true;
                        headerGrid.IsVisible = true;
                        indicatorLayout.IsVisible = false;

                        _isFetchingData = false;
                        Content.BackgroundColor = Color.White;
                        indicatorLayout.IsVisible = false;
                    }
                    else
                    {
                        ListData = new ObservableCollection<PointsStatementItem>();
                        pointsStatementList.IsVisible = false;
                        Content.BackgroundColor = Color.White;
                        nodataStack.IsVisible = true;
                        headerGrid.IsVisible = true;
                        _isFetchingData = false;
                        indicatorLayout.IsVisible = false;
                    }
                }
                else
                {
                    indicatorLayout.IsVisible = false;
                    await DisplayAlert("Alert", "Something went wrong! Please try again later!", "Ok");
                }
            }
            catch(Exception ex)
            {
                indicatorLayout.IsVisible = false;
                headerGrid.IsVisible = true;
                Content.BackgroundColor = Color.White;
                await DisplayAlert("Alert", "Something went wrong! Please try again later!", "Ok");
                return;
            }
        }

        /// <summary>
        /// Points header tap: the same flow as the other two headers, keyed on points.
        /// </summary>
        async void TapGestureRecognizer_Tapped_4(System.Object sender, System.EventArgs e)
        {

            try
            {

                indicatorLayout.IsVisible = true;
                arrowDesc.IsVisible = false;
                arrowPoints.IsVisible = true;
                arrowDate.IsVisible = false;
                arrowDesc.ClassId = "arrowDown";
                arrowDate.ClassId = "arrowDown";
                // Only this arrow is toggled. The date and description arrows were reset above, so
                // switching columns restarts at ascending.
                if (arrowPoints.ClassId == "arrowDown")
                {
                    arrowPoints.ClassId = "arrowUp";
                    sortAscending = true;
                    arrowPoints.Source = "ic_keyboard_arrow_up_white_24dp.png";
                }
                else
                {
                    arrowPoints.ClassId = "arrowDown";
                    sortAscending = false;
                    arrowPoints.Source = "ic_keyboard_arrow_down_white_24dp.png";
                }

                if (isFilteredResult && pointsStatementListSource.Count > 0)
                {
                    if (sortAscending)
                    {
                        // Sorts by the points value with its default comparer. Equal values keep
                        // their previous relative order.
                        ListData = new ObservableCollection<PointsStatementItem>(pointsStatementListSource.OrderBy(x => x.points).ToList());
                    }
                    else
                    {
                        ListData = new ObservableCollection<PointsStatementItem>(pointsStatementListSource.OrderByDescending(x => x.points).ToList());
                    }
                    pointsStatementListSource = ListData;
                    nodataStack.IsVisible = false;

                    pointsStatementList.IsVisible = true;
                    headerGrid.IsVisible = true;
                    indicatorLayout.IsVisible = false;

                    _isFetchingData = false;
                    Content.BackgroundColor = Color.White;
                    indicatorLayout.IsVisible = false;
                    return;
                }

                // The server sorts by "points" within the current tab only. The filter fields are
                // not sent.
                var response = await App.servicesClient.SortPointsStatement(sortAscending, "points", fetchType);

                if (response.StatusCode == HttpStatusCode.OK)
                {
                    var pointsResponse = JsonConvert.DeserializeObject<PointsStatementList>(response.Content);
                    if (pointsResponse != null && pointsResponse.items != null && pointsResponse.items.Count > 0)
                    {
                        try
                        {
                            ListData = pointsResponse.items;
                            // The same null-description cleanup as in the other server sorts,
                            // applied before ListData is copied to pointsStatementListSource.
                            foreach (var item in ListData)
                            {
                                if (item.description == null)
                                {
                                    item.description = string.Empty;
                                }
                            }
                        }
                        catch (Exception ex)
                        {
                            indicatorLayout.IsVisible = false;
                            _isFetchingData = false;
                            indicatorLayout.IsVisible = false;
                            Content.BackgroundColor = Color.White;
                            headerGrid.IsVisible = true;
                            await DisplayAlert("Alert", "Something went wrong! Please try again later!", "Ok");
                            return;
                        }

                        totalItems = pointsResponse.totalNumberOfItems;

                        pointsStatementListSource = ListData;

                        nodataStack.IsVisible = false;

                        pointsStatementList.IsVisible = true;
                        headerGrid.IsVisible = true;
                        indicatorLayout.IsVisible = false;

                        _isFetchingData = false;
                        Content.BackgroundColor = Color.White;
                    }
                    else
                    {
                        ListData = new ObservableCollection<PointsStatementItem>();
                        pointsStatementList.IsVisible = false;
                        Content.BackgroundColor = Color.White;
                        nodataStack.IsVisible = true;
                        headerGrid.IsVisible = true;
                        _isFetchingData = false;
                        indicatorLayout.IsVisible = false;
                    }
                }
                else
                {
                    // As in the other handlers, a failed sort leaves the previous rows bound while
                    // the alert is shown.
                    indicatorLayout.IsVisible = false;
                    await DisplayAlert("Alert", "Something went wrong! Please try again later!", "Ok");
                }
            }
            catch(Exception ex)
            {
                indicatorLayout.IsVisible = false;
                headerGrid.IsVisible = true;
                Content.BackgroundColor = Color.White;
                await DisplayAlert("Alert", "Something went wrong! Please try again later!", "Ok");
                return;
            }
        }
    }
}
