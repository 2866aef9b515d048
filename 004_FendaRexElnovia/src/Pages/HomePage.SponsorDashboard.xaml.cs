/*
 * Code-behind for the sponsor home page: it connects the slide menu, the calendar and several
 * buttons to commands and services on the page's view model, and changes layout when the view
 * model reports property changes. Most button handlers check connectivity first. Then they build
 * request parameters from the values kept in Helpers.Settings (access token, repurchase cluster
 * and products, store and sponsor codes) and await a SponsorsService call. The back button uses a
 * timestamp kept on the view model to require a second, confirmed press before leaving. Some item
 * templates are built in code and take their styles from page or application resources.
 */
using System;

using System.Threading.Tasks;

using FendaRex.Elnovia.FreshPages;
using FendaRex.Elnovia.FreshViews;
using FendaRex.Elnovia.Helpers;
using FendaRex.Elnovia.Service;
using FendaRex.Elnovia.ViewModels;

using Rg.Plugins.Popup.Extensions;

using Xamarin.Forms;
using Xamarin.Forms.Xaml;

using System.Globalization;

using FreshMvvm;
using System.Linq;
using ImageCircle.Forms.Plugin.Abstractions;
using Newtonsoft.Json;
using Plugin.Multilingual;
using System.Collections.Generic;
using CarouselView.FormsPlugin.Abstractions;
using FendaRex.Elnovia.ServiceParams;
using System.ComponentModel;
using FendaRex.Elnovia.Custom;
using Plugin.Connectivity;

namespace FendaRex.Elnovia.Pages
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class HomePage : ContentPage, INotifyPropertyChanged
    {
        /// <summary>
        /// Marks the sales canvas as dirty so its surface is redrawn on the next paint pass; the
        /// other Refresh methods below do the same for their own canvases.
        /// </summary>
        private void RefreshCanvasView()
        {
            SalesCanvasView.InvalidateSurface();
        }

        private void RefreshTopC2CCanvasView()
        {
            TopC2CCanvasView.InvalidateSurface();
        }
        private void RefreshLowestC2CCanvasView()
        {
            LowestC2CCanvasView.InvalidateSurface();
        }
        private void RefreshGroupCommissionCanvasView()
        {
            GroupCommissionCanvasView.InvalidateSurface();
        }

        public Action ImagePropertyChanged;

        /// <summary>
        /// InitializeComponent must run first, because every named element used below (SlideMenu,
        /// the calendar, the caption label) only exists after the XAML is loaded.
        /// </summary>
        public HomePage()
        {
            InitializeComponent();

            NavigationPage.SetHasNavigationBar(this, false);

            // Registers the caption label's Text as a named source that the calendar view can look
            // up, with the label fetched lazily through GetSource.
            var lblSpecifiedCalendarCaptionsource = new BindingSource
            {
                Name = nameof(LblSpecifiedCalendarCaption.Text),
                GetSource = () => LblSpecifiedCalendarCaption
            };

            SpecifiedCalendarCanvasView.BindingSources.Add(lblSpecifiedCalendarCaptionsource);

            // Each date picked on the calendar is pushed into ViewModel.SelectedDate, so the view
            // model and not this page holds the current date.
            SpecifiedCalendarCanvasView.DateChanged += (sender, e) => {
                ViewModel.SelectedDate = e.Date;
            };

            // Each menu handler runs its command first and then toggles the menu, which closes it
            // because the tap happened while it was open.
            SlideMenu.TapLogout += ((obj, args) =>
            {
                ViewModel.LogoutCommand.Execute(null);
                SlideMenu.ShowHideMenu();
            });

            SlideMenu.TapProfilePicture += ((obj, args) =>
            {
                ViewModel.ProfilePageCommand.Execute(null);
                SlideMenu.ShowHideMenu();
            });

            SlideMenu.TapIndependentReportsOption += (sender, args) =>
            {
                ViewModel.IndependentReportsCommand.Execute(null);
                SlideMenu.ShowHideMenu();
            };
        }

        /// <summary>
        /// Returning true consumes the back press. A press while the menu is open only closes the
        /// menu.
        /// </summary>
        protected override bool OnBackButtonPressed()
        {
            if (SlideMenu.IsPresented())
            {
                SlideMenu.ShowHideMenu();
                return true;
            }
            else
            {
                // A press that comes later than CLOSE_APP_TIME_SPAN after the recorded one counts
                // as a first press: it stores the time and toggles the menu instead of leaving the
                // page.
                if (DateTime.Now - ViewModel.LastBackButtonPress > Constants.CLOSE_APP_TIME_SPAN)
                {
                    ViewModel.LastBackButtonPress = DateTime.Now;
                    SlideMenu.ShowHideMenu();
                    return true;
                }
                else
                {
                    // A second press within the time span asks for confirmation. The dialog is
                    // awaited on the main thread, so the method cannot wait for the answer and
                    // returns true at once. The base back behaviour is called only after a
                    // positive answer.
                    Device.BeginInvokeOnMainThread(async () =>
                    {
                        bool response = await SettingServices.ShowMessageConfirmation(Constants.CLOSE_APP_MESSAGE, ViewModel.Language);

                        if (response)
                        {
                            Device.BeginInvokeOnMainThread(() => base.OnBackButtonPressed());
                        }
                        else
                        {
                            // When the user declines, the timestamp is reset, so the next press
                            // starts the two-press sequence again.
                            ViewModel.LastBackButtonPress = DateTime.Now;
                            SlideMenu.ShowHideMenu();
                        }
                    });
                    return true;
                }
            }
        }

        /// <summary>
        /// Handles property-changed notifications by name. Only Data and ApplyEffects are handled;
        /// any other property name is ignored.
        /// </summary>
        private void ModifyList(object sender, PropertyChangedEventArgs e)
        {
            switch (e.PropertyName)
            {
                case nameof(ViewModel.Data):
                    if (ViewModel.Data.Order != null)
                    {
                        // The distribution chart's grandparent grid gets a shorter row 1 (80) when
                        // any order's distribution is exactly 100 percent, and a taller one (120)
                        // otherwise. A null Order list leaves the row height unchanged.
                        if (ViewModel.Data.Order.Any(a => a.Distribution.Percentage == 100))
                        {
                            ((Grid)DistributionChart.Parent.Parent).RowDefinitions[1].Height = new GridLength(80);
                        }
                        else
                        {
                            ((Grid)DistributionChart.Parent.Parent).RowDefinitions[1].Height = new GridLength(120);
                        }
                    }

                    if (ViewModel.Data.Links != null)
                    {
                        // An empty links list hides LinksView. A null list leaves its visibility
                        // as it was.
                        if (ViewModel.Data.Links.Count == 0)
                        {
                            LinksView.IsVisible = false;
                        }
                        else
                        {
                            LinksView.IsVisible = true;
                        }
                    }

                    break;
                case nameof(ViewModel.ApplyEffects):

                    // While effects apply, the content is dimmed to 15 percent opacity and
                    // CoverView stops being input-transparent, so it catches taps meant for the
                    // content underneath.
                    if (ViewModel.ApplyEffects)
                    {
                        ContentStackLayout.Opacity = 0.15;
                        CoverView.InputTransparent = false;
                    }
                    else
                    {
                        ContentStackLayout.Opacity = 1;
                        CoverView.InputTransparent = true;
                    }

                    break;
            }
        }

        /// <summary>
        /// Shows a localized yes/no alert and returns true only when the user picks the "Yes"
        /// button.
        /// </summary>
        private async Task<bool> RequestClearQuote()
        {
            bool confirmation = await DisplayAlert(T("ClearQuoteConfirmation"), string.Empty, T("Yes"), T("No"));

            return confirmation;
        }

        /// <summary>
        /// async void because it is an event handler; exceptions from the awaited service call are
        /// not returned to any caller.
        /// </summary>
        private async void buttonClearCode_Clicked(object sender, EventArgs e)
        {
            if (!CrossConnectivity.Current.IsConnected)
            {
                await DisplayAlert(T("AlertTitle"), T("NoInternetConnection"), T("Ok"));
            }
            else
            {
                bool confirmation = await RequestClearQuote();
                if (confirmation)
                {
                    // The bearer header is built from the stored access token on every call, and
                    // the cluster comes from the saved repurchase.
                    await ViewModel.SponsorsService.ClearQuote(new ClearQuoteParams
                    {
                        AccessToken = new System.Net.Http.Headers.AuthenticationHeaderValue("bearer", Helpers.Settings.AccessToken),
                        ClusterId = Helpers.Settings.Repurchase.ClusterId,
                        Locale = CrossMultilingual.Current.CurrentCultureInfo
                    });
                }
            }   
        }

        /// <summary>
        /// Purchasing needs a saved repurchase with a cluster id; without either, the same "not
        /// ready" alert is shown.
        /// </summary>
        private async void buttonPurchasePoints_Clicked(object sender, EventArgs e)
        {
            if (!CrossConnectivity.Current.IsConnected)
            {
                await DisplayAlert(T("AlertTitle"), T("NoInternetConnection"), T("Ok"));
            }
            else
            {
                if (Helpers.Settings.Repurchase != null)
                {
                    if (Helpers.Settings.Repurchase.ClusterId != null)
                    {
                        // The description service takes a list of cluster ids, so the single saved
                        // cluster is wrapped in a one-element list.
                        List<int> clusterIdList = new List<int>() { Helpers.Settings.Repurchase.ClusterId.Value };

                        var resultOrderDescription = await ViewModel.SponsorsService.GetOrderDescription(new OrderDescriptionParams
                        {
                            AccessToken = new System.Net.Http.Headers.AuthenticationHeaderValue("bearer", Helpers.Settings.AccessToken),
                            ClusterUniIds = clusterIdList,
                            Locale = CrossMultilingual.Current.CurrentCultureInfo,
                            UnilevelId = Helpers.Settings.UnilevelId
                        }) as Model.OrderDescription;

                        // Errors take precedence: if the errors list has any entries, only the
                        // first one is shown, and IsSuccess is only checked when there are none.
                        if (resultOrderDescription.Errors == null || !resultOrderDescription.Errors.Any())
                        {
                            if (resultOrderDescription.IsSuccess)
                            {
                                // The returned Description becomes the order concept, and the
                                // repurchase order type is sent as both OrderTypeDTO and
                                // ServiceOrigin.
                                await ViewModel.SponsorsService.SavePosRepurchaseOrder(new SavePosRepurchaseOrderParams
                                {
                                    AccessToken = new System.Net.Http.Headers.AuthenticationHeaderValue("bearer", Helpers.Settings.AccessToken),
                                    CashType = 1,
                                    ClusterId = Helpers.Settings.Repurchase.ClusterId,
                                    FormatPayment = Constants.FORMAT_PAYMENT_CASH,
                                    FormatPrint = Constants.FORMAT_PRINT,
                                    Locale = CrossMultilingual.Current.CurrentCultureInfo,
                                    OrderConcept = resultOrderDescription.Description,
                                    OrderTypeDTO = Helpers.Settings.Repurchase.OrderTypeValue,
                                    PaymentDetail = null,
                                    PaymentType = Constants.PAYMENT_TYPE_CASH,
                                    ServiceOrigin = Helpers.Settings.Repurchase.OrderTypeValue,
                                    ServiceType = Constants.CONTROL_POSBO_VENTA,
                                    SponsorCode = Helpers.Settings.SponsorCode,
                                    StoreCode = Helpers.Settings.StoreCode,
                                    StoreCountryId = Helpers.Settings.CountryStore,
                                    TotalUnilevelPoints = (from c in Helpers.Settings.Repurchase.Products
                                                           select c.UnilevelPointPerUnit * c.Amount).Sum()
                                });
                            }
                            else
                            {
                                // Service error texts are passed through T, so they are used as
                                // localization keys and not shown as raw text.
                                await DisplayAlert(T("OrderTitle"), T(resultOrderDescription.MessageError), T("Close"));
                            }
                        }
                        else
                        {
                            await DisplayAlert(T("OrderTitle"), T(resultOrderDescription.Errors.First()), T("Close"));
                        }
                    }
                    else
                    {
                        await DisplayAlert(T("AlertTitle"), T("OrderNotReadyProcess"), T("Ok"));
                    }
                }
                else
                {
                    await DisplayAlert(T("AlertTitle"), T("OrderNotReadyProcess"), T("Ok"));
                }
            }
        }

        /// <summary>
        /// Clears the cached order lists in settings and in UpdateInterface before navigating. The
        /// page then navigates back one step and pushes the resolved orders report view, in that
        /// order.
        /// </summary>
        private async void buttonOrdersReports_Clicked(object sender, EventArgs e)
        {
            if (!CrossConnectivity.Current.IsConnected)
            {
                await DisplayAlert(T("AlertTitle"), T("NoInternetConnection"), T("Ok"));
            }
            else
            {
                Helpers.Settings.OrdersToDelivered = null;
                Helpers.Settings.OrdersToInvoice = null;
                UpdateInterface.ListOrderToDeliverBO = null;
                UpdateInterface.ListOrderToInvoicesBO = null;
                await MainAppNavigation.Application.NavigateBackAsync();
                await MainAppNavigation.Application.PushPageAsync(FreshPageModelResolver.ResolvePageModel<OrdersReportFreshView>());
            }
        }

        /// <summary>
        /// Collapses row 1 of the sending grid each time its size changes, so a layout pass cannot
        /// restore the row's height.
        /// </summary>
        private void DownButton_SizeChanged(object sender, EventArgs e)
        {
            if (sender is Grid grid)
            {
                grid.RowDefinitions[1].Height = 0;
            }
        }

        private async void FrameMyCustomer_Clicked(object sender, EventArgs e)
        {
            if (!CrossConnectivity.Current.IsConnected)
            {
                await DisplayAlert(T("AlertTitle"), T("NoInternetConnection"), T("Ok"));
            }
            else
            {
                ViewModel.MyCustomersCommand.Execute(null);
            }
        }

        private void FrameReplicatedSite_Clicked(object sender, EventArgs e)
        {
            ViewModel.MyReplicatedSiteCommand.Execute(null);
        }

        /// <summary>
        /// Resets the selection right after it changes so no row stays highlighted and the same row
        /// can be picked again.
        /// </summary>
        private void ClearListItemSelection(object sender, SelectedItemChangedEventArgs e)
        {
            if (sender is ListView lv)
            {
                lv.SelectedItem = null;
            }
        }

        /// <summary>
        /// Navigation happens only when the tapped item is a Model.Link. The selection is cleared
        /// either way.
        /// </summary>
        private void LinksList_LinkTapped(object sender, ItemTappedEventArgs e)
        {
            if (e.Item is Model.Link link)
            {
                ViewModel.NavigateToLink(link);
            }

            if (sender is ListView lv)
            {
                lv.SelectedItem = null;
            }
        }

        private void ToolbarItem_Activated(object sender, EventArgs e)
        {
            ViewModel.EnrollUserCommand.Execute(null);
        }

        /// <summary>
        /// The caption shows the selected date using the fixed SHORT_DATE_FORMAT pattern and the
        /// invariant culture, so device culture does not change it.
        /// </summary>
        protected override void OnAppearing()
        {
            base.OnAppearing();

            if (ViewModel != null)
            {
                LblSpecifiedCalendarCaption.Text = ViewModel.SelectedDate.Date.ToString(Helpers.Constants.SHORT_DATE_FORMAT, CultureInfo.InvariantCulture);

                // Sets the static view flag to true unless the menu type is CardMenu. The view
                // model flag becomes that value OR its previous value, so once true it stays true.
                // For example, a CardMenu with the flag previously false leaves both false.
                ViewModel._CanUseTopRowMenuOptions = (SponsorOptionsFreshView.CanUseTopRowMenuOptions = ViewModel._SponsorMenuType != SponsorMenuType.CardMenu) || ViewModel._CanUseTopRowMenuOptions;
            }

            // The nested main-thread posts push this work past the current appearing pass. The two
            // image retrievals are started without being awaited, so the details view and the
            // current record load while the images are still being fetched.
            Device.BeginInvokeOnMainThread(() =>
            {
                Device.BeginInvokeOnMainThread(() =>
                {
                    _ = ViewModel.RetrieveProfilePicture();
                    _ = ViewModel.RetrieveBackgroundImage();
                    ViewModel.ShowDetailsView();

                    GetCurrentRecord();
                });
            });
        }

        /// <summary>
        /// Looks a style up in the page's resources first and then in the application's. It returns
        /// null when the key is in neither place or the value found is not a Style.
        /// </summary>
        private Style GetStyle(string key)
        {
            if (Resources != null && Resources.TryGetValue(key, out var pageValue))
            {
                return pageValue as Style;
            }

            if (Application.Current != null && Application.Current.Resources.TryGetValue(key, out var appValue))
            {
                return appValue as Style;
            }

            return null;
        }

        /// <summary>
        /// Builds each sales detail row in code: a three-column grid whose labels bind by property
        /// name to the row's item.
        /// </summary>
        private DataTemplate CreateSalesDetailTemplate()
        {
            return new DataTemplate(() =>
            {
                var grid = new Grid
                {
                    ColumnSpacing = 0
                };

                // The star widths share the row as 1.5 : 2 : 1; a 270-unit row gives 270 / 4.5 =
                // 60 per star, so the columns are 90, 120 and 60.
                grid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(1.5, GridUnitType.Star) });
                grid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(2, GridUnitType.Star) });
                grid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(1, GridUnitType.Star) });

                var saleDateLabel = new Label
                {
                    HorizontalOptions = LayoutOptions.Center,
                    VerticalOptions = LayoutOptions.Center
                };
                saleDateLabel.SetBinding(Label.TextProperty, "OnlySaleDateAsString");
                Grid.SetColumn(saleDateLabel, 0);
                grid.Children.Add(saleDateLabel);

                var productLabel = new Label
                {
                    HorizontalOptions = LayoutOptions.Center,
                    VerticalOptions = LayoutOptions.Center
                };
                productLabel.SetBinding(Label.TextProperty, "Product");
                Grid.SetColumn(productLabel, 1);
                grid.Children.Add(productLabel);

                var quantityLabel = new Label
                {
                    HorizontalOptions = LayoutOptions.Center,
                    VerticalOptions = LayoutOptions.Center
                };
                quantityLabel.SetBinding(Label.TextProperty, "Quantity");
                Grid.SetColumn(quantityLabel, 2);
                grid.Children.Add(quantityLabel);

                return new ViewCell
                {
                    View = new ContentView
                    {
                        Content = grid
                    }
                };
            });
        }

        /// <summary>
        /// Builds a framed card with a fixed "Links" title in an auto-height row and a list that
        /// fills the remaining row.
        /// </summary>
        private DataTemplate CreateLinksTemplate()
        {
            return new DataTemplate(() =>
            {
                var grid = new Grid();

                grid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
                grid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Star });

                var titleLabel = new Label
                {
                    Style = GetStyle("hubComponentTitleLabelStyle"),
                    Text = "Links"
                };
                Grid.SetRow(titleLabel, 0);
                grid.Children.Add(titleLabel);

                // RecycleElement reuses cells while scrolling, so the item template must get all
                // of its content from bindings and hold no state of its own.
                var linksList = new ListView(ListViewCachingStrategy.RecycleElement)
                {
                    StyleId = "LinksList",
                    Margin = new Thickness(0),
                    VerticalOptions = LayoutOptions.StartAndExpand,
                    HorizontalOptions = LayoutOptions.FillAndExpand,
                    RowHeight = 50,
                    SeparatorVisibility = SeparatorVisibility.None,
                    ItemTemplate = CreateLinkItemTemplate()
                };
                // The path is resolved against the cell's binding context, so that context must
                // expose Data.Links. Each created cell attaches its own selection and tap handlers
                // to its list.
                linksList.SetBinding(ListView.ItemsSourceProperty, "Data.Links");
                linksList.ItemSelected += ClearListItemSelection;
                linksList.ItemTapped += LinksList_LinkTapped;
                Grid.SetRow(linksList, 1);
                grid.Children.Add(linksList);

                return new ViewCell
                {
                    View = new ContentView
                    {
                        Padding = new Thickness(2),
                        Content = new Frame
                        {
                            HasShadow = true,
                            Content = grid
                        }
                    }
                };
            });
        }

        /// <summary>
        /// Each link row is a centered label bound to the item's DisplayName and styled with
        /// linkLabelStyle when that resource exists.
        /// </summary>
        private DataTemplate CreateLinkItemTemplate()
        {
            return new DataTemplate(() =>
            {
                var linkLabel = new Label
                {
                    HorizontalOptions = LayoutOptions.Center,
                    VerticalOptions = LayoutOptions.Center,
                    Style = GetStyle("linkLabelStyle")
                };
                Grid.SetColumn(linkLabel, 0);
                linkLabel.SetBinding(Label.TextProperty, "DisplayName");

                return new ViewCell
                {
                    View = new ContentView
                    {
                        Content = linkLabel
                    }
                };
            });
        }
    }
}
