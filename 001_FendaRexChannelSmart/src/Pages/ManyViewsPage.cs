/*
 * Shows the signed-in user's earn history as a scrolling list of expandable monthly rows.
 * OnAppearing caches a bearer token, builds a fresh page skeleton with LoadHeaderContent, and then
 * has GetEarnHistoryData fetch the report and append one CreateExpandable view per report item.
 * The search toolbar item opens an EarnHistoryFilter popup, and closing that popup repeats the
 * skeleton-then-data sequence. The order matters because the data step appends to the mainStack
 * field that the skeleton step has just replaced. Each row's collapsed view shows month,
 * description and points, and its expanded view lists that item's transactions under the shared
 * headerGrid.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using Xamarin.Forms;
using Acr.UserDialogs;
using FendaRex.Elnovia.DataLayer;
using FendaRex.Elnovia.Constants;
using System.Net;
using Newtonsoft.Json;
using FendaRex.Elnovia.Models;
using ImageCircle.Forms.Plugin.Abstractions;
using TouchEffect;
using System.Linq;
using Expandable;
using Plugin.Connectivity;
using System.Threading.Tasks;
using Rg.Plugins.Popup.Services;

namespace FendaRex.Elnovia.Pages
{
    /// <summary>
    /// Fields are shared state between the build and load methods. LoadHeaderContent replaces the
    /// layout fields on every load, and CreateExpandable overwrites headerDetailsGrid once per row.
    /// </summary>
    public class ManyViewsPage : ContentPage
    {

        #region PRIVATE VALUES
        /// <summary>
        /// Recreated by every LoadHeaderContent call, so rows from an earlier load disappear along
        /// with the old ScrollView. GetEarnHistoryData appends rows to whichever instance is
        /// current.
        /// </summary>
        StackLayout mainStack;
        Grid childGrid;
        /// <summary>
        /// Column-title bar (Month, Description, Points) placed first in mainStack. It is rebuilt
        /// on each load.
        /// </summary>
        Grid header;
        /// <summary>
        /// headerGrid holds the transaction column titles and is the same instance given as Header
        /// to every row's ListView. headerDetailsGrid is replaced per row, so after a load it
        /// refers to the last row's summary grid.
        /// </summary>
        Grid headerGrid,headerDetailsGrid;
        DataTemplate headerTemplate;
        /// <summary>
        /// Paging state written by GetEarnHistoryData from the report's totalNumberOfItems.
        /// </summary>
        bool isNextPageVisible;
        int totalPages;
        TransactionList _list;
        List<TransactionList> secondaryview;
        #endregion


        #region CONSTRUCTOR
        /// <summary>
        /// Only the title is set here. The content, toolbar and data are all built in OnAppearing,
        /// so the page is blank until it first appears.
        /// </summary>
        public ManyViewsPage()
        {
            Title = "Earn History";
      
        }

        /// <summary>
        /// Sends the user to the home page instead of popping this page. Returning true marks the
        /// press as handled, so the default back navigation does not also run.
        /// </summary>
        protected override bool OnBackButtonPressed()
        {
            App.Current.HomePage();
            return true;
        }
        #endregion

        #region EVENTS

        /// <summary>
        /// A new filter popup is created and subscribed on each click. Each popup therefore
        /// triggers exactly one reload when it disappears, and handlers do not pile up on a shared
        /// instance.
        /// </summary>
        private async void _newItem_Clicked(object sender, EventArgs e)
        {
            var customFilter = new EarnHistoryFilter();
            customFilter.Disappearing += PopupPage_Disappearing;
            await PopupNavigation.PushAsync(customFilter,true);

        }

        /// <summary>
        /// Reloads the page after the filter popup closes, using the same rebuild-then-fetch order
        /// as OnAppearing. No loading dialog is shown here. The catch hides any dialog still open
        /// and reports the failure as a toast.
        /// </summary>
        private async void PopupPage_Disappearing(object sender, EventArgs e)
        {
            try
            {
                // The skeleton is rebuilt first, so the previous rows are dropped and the new ones
                // land on an empty stack with only the column header.
                LoadHeaderContent();
                await GetEarnHistoryData();
            }
            catch (Exception)
            {
                UserDialogs.Instance.HideLoading();
                UserDialogs.Instance.Toast("Unable to load earn history", TimeSpan.FromSeconds(2));
            }
            await Task.Delay(2000);           
        }
 
        /// <summary>
        /// Resets the three stored earn-history filter settings (from date, to date, range) to
        /// empty strings.
        /// </summary>
        private void clearfilter()
        {
            AppConstants.Settings.EarnFromDate = string.Empty;
            AppConstants.Settings.EarnToDate = string.Empty;
            AppConstants.Settings.EarnRange = string.Empty;
        }
        /// <summary>
        /// Fetches a token only when none is cached in Data.userBearerToken, so repeated page
        /// appearances reuse it. A null or non-200 response, or malformed JSON, leaves the cache
        /// empty without error, and the next call tries again. If the body deserializes to null,
        /// reading TokenType throws, and that exception reaches the caller's catch.
        /// </summary>
        public async Task GetBearerTokenAsync()
        {
            if (string.IsNullOrEmpty(Data.userBearerToken))
            {
                var response = await App.servicesClient.GetUserBearerTokenAsync();

                if (response != null && response.StatusCode.Equals(HttpStatusCode.OK))
                {
                    try
                    {
                        var bearerTokenResponse = JsonConvert.DeserializeObject<BearerTokenResponse>(response.Content);

                        // The token is kept only when its type matches the bearer constant,
                        // ignoring case. Any other type is discarded and the cache stays empty.
                        if (bearerTokenResponse.TokenType.Equals(AppConstants.ApiConstants.TokenTypeBearer, StringComparison.OrdinalIgnoreCase))
                        {

                            // Both the raw access token string and the whole response object are
                            // cached, for callers that need either form.
                            Data.userBearerToken = bearerTokenResponse.AccessToken;
                            Data.bearerToken = bearerTokenResponse;
                        }
                    }
                    catch (JsonException)
                    {
                    }
                }
            }
        }
        #endregion

        #region OVERRIDE METHODS
        /// <summary>
        /// Runs every time the page becomes visible, so returning to it rebuilds the layout and
        /// refetches the data. As an async void override it has no caller to pass exceptions to, so
        /// everything is caught here.
        /// </summary>
        protected override async void OnAppearing()
        {
            try
            {
                base.OnAppearing();
                // If any step throws, the catch below hides the loading dialog and shows a
                // message.
                UserDialogs.Instance.ShowLoading("Loading..", MaskType.None);
                // The token is fetched and cached before any layout or report request happens.
                await GetBearerTokenAsync();
                LoadHeaderContent();
                await GetEarnHistoryData();
                // Reached only on success. The offline branch in GetEarnHistoryData hides the
                // dialog itself before returning early.
                UserDialogs.Instance.HideLoading();
            }
            catch (Exception ex)
            {
                UserDialogs.Instance.HideLoading();
                UserDialogs.Instance.Toast("Unable to load earn history", TimeSpan.FromSeconds(2));

            }
           
        }


        #endregion

        #region PUBLIC VALUES
        /// <summary>
        /// Builds a fresh page skeleton. It creates a header grid with the three column titles over
        /// a background image, a new mainStack holding only that header, and a single search
        /// toolbar item. It also builds headerGrid, the column titles for transaction lists.
        /// Finally it sets the page Content to a ScrollView around mainStack. It runs synchronously
        /// on the caller's thread and touches no data.
        /// </summary>
        private void LoadHeaderContent()
        {
            header = new Grid
            {
                BackgroundColor = Color.LightGray,
                HeightRequest = 35,
                Margin = new Thickness(0, 0, 0, 0),
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.Center,

            };
            var label = new Label
            {
                Text = "Month",
                FontSize = 13,
                FontAttributes = FontAttributes.Bold,
                HorizontalTextAlignment = TextAlignment.Center,
                VerticalTextAlignment = TextAlignment.Center,
                VerticalOptions = LayoutOptions.Center,
                HorizontalOptions = LayoutOptions.Center,
                TextColor = Color.Black
            };
            var label2 = new Label
            {
                Text = "Description",
                FontSize = 13,
                FontAttributes = FontAttributes.Bold,
                HorizontalTextAlignment = TextAlignment.Center,
                VerticalTextAlignment = TextAlignment.Center,
                VerticalOptions = LayoutOptions.Center,
                HorizontalOptions = LayoutOptions.Center,
                TextColor = Color.Black
            };
            var label3 = new Label
            {
                Text = "Points",
                FontSize = 13,
                FontAttributes = FontAttributes.Bold,
                HorizontalTextAlignment = TextAlignment.Center,
                VerticalTextAlignment = TextAlignment.Center,
                VerticalOptions = LayoutOptions.Center,
                HorizontalOptions = LayoutOptions.Center,
                TextColor = Color.Black
            };
            var image = new Image
            {
                Source = ImageSource.FromFile("bg.png"),
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.FillAndExpand,
                WidthRequest = this.header.Width,
                Aspect = Aspect.AspectFill,


            };
            // Star widths 2:3:3 split the width into eighths. Ignoring spacing, 320 units gives
            // columns of 80, 120 and 120. headerGrid and each row's headerDetailsGrid use the same
            // ratios, so their columns line up under these titles.
            this.header.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(2, GridUnitType.Star) });
            this.header.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(3, GridUnitType.Star) });
            this.header.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(3, GridUnitType.Star) });

            // Added without coordinates, the image sits in row 0, column 0 and spans all three
            // columns. It is added before the labels, so it is drawn beneath them.
            Grid.SetColumnSpan(image, 3);
            this.header.Children.Add(image);
            this.header.Children.Add(label, 0, 0);
            this.header.Children.Add(label2, 1, 0);
            this.header.Children.Add(label3, 2, 0);

            var arrow = new Image
            {
                Source = ImageSource.FromFile("arrowRight.png"),
                HeightRequest = 15,
                WidthRequest = 15,


            };
            arrow.RotateTo(180, 250);
            var arrowImage = new Image
            {
                Source = ImageSource.FromFile("arrowRight.png"),
                HeightRequest = 15,
                WidthRequest = 15,
                HorizontalOptions = LayoutOptions.End,
                VerticalOptions =  LayoutOptions.Center

            };

            var arrowImageStackLayout = new StackLayout()
            {
                Orientation = StackOrientation.Horizontal,
                HorizontalOptions = LayoutOptions.Start,
                VerticalOptions = LayoutOptions.Center,
            };
 
            var headerImage =new Image
            {
                Source = "Header.png",
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.Start,

            };
            // A new stack each call, which discards the rows appended by any previous
            // GetEarnHistoryData run.
            mainStack = new StackLayout { Spacing = 2 };
            mainStack.Children.Clear();
            mainStack.Children.Add(this.header);

            CircleImage image1 = new CircleImage()
            {
                Source = ImageSource.FromFile("Search.png"),
                HorizontalOptions = LayoutOptions.End,
                VerticalOptions = LayoutOptions.CenterAndExpand,
            };
            var newItem = new ToolbarItem
            {
                Icon = new FileImageSource
                {
                    File = "Search.png"
                }

            };
            // Tapping the search icon opens the filter popup. Its closing is what triggers a
            // rebuild and reload.
            newItem.Clicked += _newItem_Clicked;

            var san = new ViewCell();

            headerGrid = new Grid
            {
              
            };
            // Same 2:3:3 column split as the page header, so the transaction titles follow the
            // same proportions.
            headerGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(2, GridUnitType.Star) });
            headerGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(3, GridUnitType.Star) });
            headerGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(3, GridUnitType.Star) });
            headerGrid.BackgroundColor = Color.FromHex("#abdaee");
          
            var label4 = new Label
            {
                Text = "Parameters",
                FontSize = 11,
                FontAttributes = FontAttributes.Bold,
                HorizontalOptions = LayoutOptions.Start,
                Margin = new Thickness(9,0,0,0),
                VerticalOptions = LayoutOptions.Center
            };
            var label5 = new Label
            {
                Text = "Achievement",
                FontSize = 11,
                FontAttributes = FontAttributes.Bold,
                Margin = new Thickness(30, 0, 0, 0),
                HorizontalOptions = LayoutOptions.Center,
                VerticalOptions = LayoutOptions.Center
            };
            var label6 = new Label
            {
                Text = "Points",
                FontSize = 11,
                FontAttributes = FontAttributes.Bold,
                Margin = new Thickness(30, 0, 0, 0),
                HorizontalOptions = LayoutOptions.Center,
                VerticalOptions = LayoutOptions.Center
            };
            headerGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });

            headerGrid.Children.Add(label4, 0,0);
            headerGrid.Children.Add(label5, 1, 0);
            headerGrid.Children.Add(label6, 2, 0);
            headerGrid.ColumnSpacing =10;
            headerGrid.HeightRequest = 14;
            headerGrid.Padding = new Thickness(9,9,9,9);
            headerGrid.HorizontalOptions = LayoutOptions.FillAndExpand;
            headerGrid.VerticalOptions = LayoutOptions.Start;
            headerTemplate = new DataTemplate(() => headerGrid);
            // Clearing first keeps repeated rebuilds (every appearance and every filter close)
            // from adding duplicate search buttons.
            ToolbarItems.Clear();
            ToolbarItems.Add(newItem);
            BackgroundColor = Color.White;

            Content = new ScrollView
            {
                Padding = new Thickness(20, Device.RuntimePlatform == (Device.iOS) ? 5 : 10, 20, 0),
                Content = mainStack
            };
            
        }
        /// <summary>
        /// Checks connectivity, requests the report, deserializes it as an EarnList and stops early
        /// when there are no items. Otherwise it records paging values and appends one expandable
        /// row per item to mainStack. It must run after LoadHeaderContent, since it only appends.
        /// Deserialization errors propagate to the caller's catch, but an exception while building
        /// a single row is swallowed, so the remaining rows are still added.
        /// </summary>
        public async Task GetEarnHistoryData()
        {
            // The offline alert ends the method; no report request is made while offline.
            if (!CrossConnectivity.Current.IsConnected)
            {
                UserDialogs.Instance.HideLoading();
                // The alert is queued on the UI thread and not awaited, so the method returns
                // before the user dismisses it.
                Device.BeginInvokeOnMainThread(async () =>
                {
                    await DisplayAlert(AppStrings.General.NotConnectedAlertTitle, AppStrings.General.NotConnectedAlertText, AppStrings.General.NotConnectedAlertButtonText);
                });
                return;
            }
            // The report call takes no arguments here. What the request contains is decided inside
            // servicesClient.
            var response = await App.servicesClient.EarnhistoryReport();
            // A null response ends the method without adding rows, with the failed-load message.
            if (response == null)
            {
                UserDialogs.Instance.Toast("Unable to load earn history", TimeSpan.FromSeconds(2));
                return;
            }
            // Malformed content makes JsonConvert throw. Both callers catch that and show the
            // failed-load toast.
            var obj = JsonConvert.DeserializeObject<EarnList>(response.Content);
            TransactionList transcationList = new TransactionList();
            transcationList.achievement = "10";
            transcationList.parameter = "TEST";
            transcationList.points = 100;
            var itemReport = new ItemReport();

            try
            {
                itemReport.transactionList = new List<TransactionList>();
                itemReport.transactionList.Add(transcationList);
            }
            catch(Exception ex)
            {
            }
            // A missing report list or item list counts as empty. An empty result shows the
            // toast and leaves the list holding only the column header.
            if (obj == null || obj.earnHistoryReportList?.items == null || obj.earnHistoryReportList.items.Count==0)
            {
               UserDialogs.Instance.Toast("No Data Available!Refine your search from filter",TimeSpan.FromSeconds(2));
                return;
            }
            if (obj.earnHistoryReportList !=null)
            {
                totalPages = 0;
               // totalNumberOfItems is the server's total count. It can differ from the number of
               // items in this response, which is what the row loop below iterates.
               int totalRecords = obj.earnHistoryReportList.totalNumberOfItems;
                if (totalRecords % 2 == 0)
                {
                    totalPages = totalRecords / 10;
                    if (totalPages > 1)
                    {
                        isNextPageVisible = true;
                    }
                }
                else
                {
                    int total = totalRecords / 10;
                    if (total > 1)
                    {
                        totalPages = total + 1;
                    }
                    else
                    {
                        totalPages = total;
                    }
                }
            }

            if(obj !=null)
            {
                // The loop index is passed to CreateExpandable, which uses it as the ClassId of a
                // cell grid. Items are added in response order.
                for (int i = 0; i < obj.earnHistoryReportList.items.Count; i++)
                {
                    try
                    {
                        // Each item becomes one self-contained expandable view, appended below the
                        // column header and any earlier rows.
                        mainStack.Children.Add(CreateExpandable(i, obj.earnHistoryReportList.items[i]));
                    }
                    catch(Exception ex)
                    {
                        
                    }
                }
            }
            
        }

        /// <summary>
        /// Builds one expandable row for a report item. The primary view is a TouchView wrapping
        /// mainGrid: a grid.png background under headerDetailsGrid with month, description, points
        /// and a dropdown arrow. The secondary template is a ListView of the item's transactions
        /// headed by the shared headerGrid, or null when the item has no transaction list. Tapping
        /// the primary view toggles expansion, and StatusChanged swaps the arrow icon. Secondary
        /// and primary heights are set at the end.
        /// </summary>
        View CreateExpandable(int number, ItemReport EarnedHeader)
        {
            Image expandBackgroungImgaeSource = new Image
            {
                HorizontalOptions = LayoutOptions.FillAndExpand,
                Source = "Tableimg.png",
                VerticalOptions = LayoutOptions.Start,


            };
            // The cell template runs once per transaction in the expanded ListView. Each cell's
            // three labels take their text from that transaction through data binding.
            var gridRecords = new DataTemplate(() =>
            {
                var records = new ViewCell();
                var recordsGrid = new Grid();

                // Three columns with default star widths, so each cell's grid splits into equal
                // thirds, unlike the 2:3:3 headers.
                for (int i = 0; i < 3; ++i)
                {
                    recordsGrid.ColumnDefinitions.Add(new ColumnDefinition());
                }
                foreach (var item in EarnedHeader.transactionList)
                {
                    recordsGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
                }
                var parameter = new Label
                {
                    Margin = new Thickness(-2, 3, 0, 0),

                    FontSize = 11,
                    HorizontalOptions = LayoutOptions.FillAndExpand,
                    VerticalOptions = LayoutOptions.FillAndExpand,
                    HorizontalTextAlignment = TextAlignment.Center,
                    VerticalTextAlignment = TextAlignment.Center
                };
                var achievement = new Label
                {
                    FontSize = 11,
                    Margin = new Thickness(0, 3, 0, 0),
                    HorizontalOptions = LayoutOptions.Center,
                    HorizontalTextAlignment = TextAlignment.Center,
                    VerticalOptions = LayoutOptions.Center,
                    VerticalTextAlignment = TextAlignment.Center
                };
                var points = new Label
                {
                    FontSize = 11,
                    Margin = new Thickness(0, 3, 0, 0),
                    HorizontalOptions = LayoutOptions.Center,
                    HorizontalTextAlignment = TextAlignment.Center,
                    VerticalOptions = LayoutOptions.Center,
                    VerticalTextAlignment = TextAlignment.Center
                };

                // Bindings use the property names as strings. If these do not match
                // TransactionList's members exactly, the labels stay blank with no error raised.
                parameter.SetBinding(Label.TextProperty, "parameter");
                achievement.SetBinding(Label.TextProperty, "achievement");
                points.SetBinding(Label.TextProperty, "points");

                recordsGrid.Children.Add(parameter, 0, 0);
                recordsGrid.Children.Add(achievement, 1, 0);
                recordsGrid.Children.Add(points, 2, 0);
                records.View = recordsGrid;
                return records;
            });
            DataTemplate headerView;
            if (EarnedHeader.transactionList !=null)
            {
                // Height is 44 per transaction plus 30 for the header. For 3 transactions: 3*25 +
                // 3*19 + 30 = 162. The same formula sets SecondaryViewHeightRequest at the end.
                headerView = new DataTemplate(() => new ListView
                {
                    Footer = "",
                    HeightRequest = EarnedHeader.transactionList.Count * 25 + (EarnedHeader.transactionList.Count * 19) + 30,
                    HasUnevenRows = true,
                    Header = headerGrid,
                    ItemTemplate = gridRecords,
                    HorizontalOptions = LayoutOptions.Center,
                    VerticalOptions = LayoutOptions.Start,
                    ItemsSource = EarnedHeader.transactionList

                });
            }
            else
            {
                // With no template, expanding the row has no secondary view to show.
                headerView = null;
            }
         

            // Touch-to-expand is enabled here, and the TouchView command below also toggles
            // IsExpanded on tap.
            Expandable.ExpandableView expandableView = new Expandable.ExpandableView()
            {
                IsTouchToExpandEnabled = true,
                SecondaryViewTemplate = headerView

            };
            Grid mainGrid = new Grid
            {
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.FillAndExpand,

            };
            mainGrid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(1, GridUnitType.Auto) });
            mainGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(2, GridUnitType.Star) });

            // Overwrites the shared field for this row. Lambdas created later in this method
            // capture the field, not this grid, so they see whichever grid a later call assigned.
            headerDetailsGrid = new Grid
            {

            };
            headerDetailsGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(2, GridUnitType.Star) });
            headerDetailsGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(3, GridUnitType.Star) });
            headerDetailsGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(3, GridUnitType.Star) });
            // Collapsed-row summary, in white text over the grid.png background.
            var label = new Label
            {
                Text = EarnedHeader.month,
                FontSize = 11,
               
                HorizontalOptions = LayoutOptions.Center,
                VerticalOptions = LayoutOptions.Center,
                TextColor = Color.White

            };
            var label2 = new Label
            {
                Text = EarnedHeader.description,
                FontSize = 11,
                
                HorizontalOptions = LayoutOptions.Center,
                VerticalOptions = LayoutOptions.Center,
                TextColor = Color.White
            };
            var label3 = new Label
            {
                Text = EarnedHeader.Points,
                FontSize = 11,
               
                HorizontalOptions = LayoutOptions.Center,
                VerticalOptions = LayoutOptions.Center,
                TextColor = Color.White
            };

            var arrowImage = new Image
            {

                HorizontalOptions = LayoutOptions.EndAndExpand,
                VerticalOptions = LayoutOptions.Center,
                Source = "arrow_drop_down.png",
                Margin = new Thickness(25, 0, 0, 0),
                HeightRequest = 25,
                WidthRequest = 25,
            };
            // With no transactions there is nothing to expand, so the arrow starts as arrow_up and
            // is rotated 45 degrees with a bounce. The animation is started but not awaited.
            if (EarnedHeader.transactionList ==null || EarnedHeader.transactionList.Count==0)
            {
                arrowImage.Source = ImageSource.FromFile("arrow_up.png");
                arrowImage.RotateTo(45, 250, Easing.BounceIn);
            }

            var grid = new Image
            {
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.FillAndExpand,

                Source = "grid.png",
                Aspect = Aspect.Fill,
            };
            // The background image and headerDetailsGrid both occupy cell 0,0. The image is added
            // first, so the summary grid draws on top of it.
            mainGrid.Children.Add(grid, 0, 0);
            headerDetailsGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });

            headerDetailsGrid.Children.Add(label, 0, 0);
            headerDetailsGrid.Children.Add(label2, 1, 0);
            headerDetailsGrid.Children.Add(label3, 2, 0);
            // The arrow shares column 2 with the points label. EndAndExpand pushes it to the right
            // edge of that column.
            headerDetailsGrid.Children.Add(arrowImage, 2, 0);
            headerDetailsGrid.ColumnSpacing = 10;
            headerDetailsGrid.HeightRequest = 15;

            headerDetailsGrid.VerticalOptions = LayoutOptions.Start;
            mainGrid.Children.Add(headerDetailsGrid, 0, 0);
            mainGrid.Padding = new Thickness(0,2, 0, 0);
            
            DataTemplate viewDetailstemplate = new DataTemplate(() => headerDetailsGrid);

            try
            {
                var cellHeaderDetails = new Label
                {
                    FontSize = 11,
                    HorizontalOptions = LayoutOptions.FillAndExpand,
                    HorizontalTextAlignment = TextAlignment.Center,
                    VerticalOptions = LayoutOptions.Center,
                    TextColor = Color.White,
                    Text = EarnedHeader.month

                };
                var cellHeaderDetails1 = new Label
                {
                    FontSize = 11,
                    HorizontalOptions = LayoutOptions.FillAndExpand,
                    HorizontalTextAlignment = TextAlignment.Center,
                    VerticalOptions = LayoutOptions.Start,
                    TextColor = Color.White,
                    Text = EarnedHeader.description
                };
                var cellHeaderDetails2 = new Label
                {
                    FontSize = 11,
                    Margin = new Thickness(35, 0, 0, 0),
            
                    HorizontalOptions = LayoutOptions.FillAndExpand,
                    HorizontalTextAlignment = TextAlignment.End,
                    VerticalOptions = LayoutOptions.Center,
                    TextColor = Color.White,
                    Text = EarnedHeader.Points,

                };

           
                // Arrow state follows expansion: arrow_up while expanding, arrow_drop_down while
                // collapsing. Other statuses leave it unchanged.
                expandableView.StatusChanged += (sender, e) =>
                {
                    switch (e.Status)
                    {
                        case ExpandStatus.Expanding:
                            arrowImage.Source = "arrow_up.png";
                            break;
                        case ExpandStatus.Collapsing:
                            arrowImage.Source = "arrow_drop_down.png";
                            break;
                        default:
                            break;
                    }
                };
                // The TouchView supplies the pressed animation, grey background and 1.2 scale on
                // touch. Its command performs the expand/collapse toggle.
                expandableView.PrimaryView = new TouchEffect.TouchView
                {
                    RegularAnimationEasing = Easing.CubicInOut,
                    PressedAnimationEasing = Easing.CubicInOut,
                    RegularAnimationDuration = 600,
                    PressedAnimationDuration = 600,
                    RegularBackgroundColor = Color.White,
                    RippleCount = -1,
                    PressedBackgroundColor = Color.LightGray,
                    PressedScale = 1.2,
                    // Command  Implementation
                    Command = new Command(() =>
                    {
                        // Flipping IsExpanded raises StatusChanged, which updates the arrow image
                        // above.
                        expandableView.IsExpanded = !expandableView.IsExpanded;
                    })
                };
                DataTemplate cell = new DataTemplate(() =>
                {
                    Grid gridHeader = new Grid
                    {
                        ClassId = number.ToString(),
                        HorizontalOptions = LayoutOptions.FillAndExpand,
                        ColumnDefinitions =
                        {
                new ColumnDefinition { Width = new GridLength(2, GridUnitType.Star) },
                 new ColumnDefinition { Width = new GridLength(3, GridUnitType.Star) },
                   new ColumnDefinition { Width = new GridLength(3, GridUnitType.Star) }
                }

                    ,
                        RowDefinitions =
                {
                    new RowDefinition {Height=new GridLength(2,GridUnitType.Star) }
                },
                        MinimumHeightRequest = 200

                    };


                    Label cellHeaderDetailsData1 = new Label()
                    {
                        Text = EarnedHeader.month,
                        FontSize = 13,
                        FontAttributes = FontAttributes.Bold,
                        HorizontalTextAlignment = TextAlignment.Center,
                        VerticalTextAlignment = TextAlignment.Center,
                        VerticalOptions = LayoutOptions.Center,
                        HorizontalOptions = LayoutOptions.Center,
                        TextColor = Color.Black
                    };
                    Label cellHeaderDetailsData2 = new Label()
                    {
                        Text = EarnedHeader.description,
                        FontSize = 13,
                        FontAttributes = FontAttributes.Bold,
                        HorizontalTextAlignment = TextAlignment.Center,
                        VerticalTextAlignment = TextAlignment.Center,
                        VerticalOptions = LayoutOptions.Center,
                        HorizontalOptions = LayoutOptions.Center,
                        TextColor = Color.Black
                    };
                    Label cellHeaderDetailsData3 = new Label()
                    {
                        Text = EarnedHeader.Points,
                        FontSize = 13,
                        FontAttributes = FontAttributes.Bold,
                        HorizontalTextAlignment = TextAlignment.Center,
                        VerticalTextAlignment = TextAlignment.Center,
                        VerticalOptions = LayoutOptions.Center,
                        HorizontalOptions = LayoutOptions.Center,
                        TextColor = Color.Black
                    };



                    gridHeader.Children.Add(cellHeaderDetailsData1, 0, 0);
                    gridHeader.Children.Add(cellHeaderDetailsData2, 1, 0);
                    gridHeader.Children.Add(cellHeaderDetailsData3, 2, 0);
                    ViewCell cellView = new ViewCell();
                    cellView.View = gridHeader;

                    return cellView;
                });
                List<ItemReport> lists = new List<ItemReport>();
                lists.Add(EarnedHeader);
                ((AbsoluteLayout)(expandableView.PrimaryView as TouchView)).Children.Add(mainGrid);

                if (expandableView.SecondaryView != null)
                {
                    expandableView.SecondaryView.HeightRequest = EarnedHeader.transactionList.Count*10;
                }
            }
            catch(Exception Ex)
            {

            }


            // This runs after the try block even if that block failed. If PrimaryView was never
            // assigned, this line throws, and the per-row catch in GetEarnHistoryData drops the
            // row.
            expandableView.PrimaryView.HeightRequest = 35;
            // A null transaction list counts as zero, giving a height of 30. Two transactions give
            // 2*25 + 2*19 + 30 = 118.
            int transactionCount = EarnedHeader.transactionList?.Count ?? 0;
            expandableView.SecondaryViewHeightRequest = transactionCount * 25 + (transactionCount * 19) + 30;
            return expandableView;

        }
        /// <summary>
        /// Makes an added child fill its AbsoluteLayout entirely. With proportional flags on all
        /// four values, bounds (0, 0, 1, 1) mean full width and height from the top-left. It then
        /// passes the child on to the base OnChildAdded.
        /// </summary>
        protected void ExpandableOnChildAdded(Element child)
        {
            AbsoluteLayout.SetLayoutFlags(child, AbsoluteLayoutFlags.All);
            AbsoluteLayout.SetLayoutBounds(child, new Rectangle(0, 0, 1, 1));
            base.OnChildAdded(child);
        }
        private void ChangeHeight(DataTemplate target, double sizeChange)
        {
        }
        #endregion
    }
}
