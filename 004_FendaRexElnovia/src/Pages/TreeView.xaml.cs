/*
 * Builds a two-level, collapsible navigation menu. AccordionView turns each entry of its
 * ItemsSource into an AccordionSectionView, and each entry becomes that section's binding context.
 * Each section fills a collapsed content stack with rows built from the sub-menu template passed
 * down from the outer view. Tapping a section header expands or collapses its children, when it
 * has any, and then routes by the header text to a LeftDrawerPage launch method, falling back to
 * TreeModelViewPage.MenuItemTappedAsync. Tapping a row forwards its SubMenu to
 * TreeModelViewPage.SubMenuItemTapped, and the expanded height assumes each row is 50 units tall.
 */
using Acr.UserDialogs;
using FendaRex.Elnovia.Constants;
using FendaRex.Elnovia.Models;
using FendaRex.Elnovia.Networking;
using FendaRex.Elnovia.PageModels;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Net;
using System.Threading.Tasks;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace FendaRex.Elnovia.Pages
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class TreeView : ContentPage
    {
        /// <summary>
        /// Scroll container for the top-level menu; it holds no menu data itself and only turns
        /// ItemsSource entries into section views inside one stack.
        /// </summary>
        public class AccordionView : ScrollView
        {
            public DataTemplate MenuItemTemplate { get; set; }
            public DataTemplate SubMenuItemTemplate { get; set; }

            /// <summary>
            /// Changing this property runs the static PopulateList callback, which rebuilds every
            /// section; assigning the very same list instance again returns early without
            /// rebuilding.
            /// </summary>
            public static readonly BindableProperty ItemsSourceProperty = BindableProperty.Create(
                nameof(ItemsSource),
                typeof(System.Collections.IList),
                typeof (AccordionSectionView),
                null,
                BindingMode.TwoWay,
                propertyChanged: PopulateList);

            /// <summary>
            /// The only child of the scroll view; a spacing of 1 leaves a thin gap between section
            /// headers.
            /// </summary>
            private StackLayout _layout = new StackLayout { Spacing = 1 };

            public System.Collections.IList ItemsSource
            {
                get
                {
                    return (System.Collections.IList)GetValue(ItemsSourceProperty);
                }
                set
                {
                    SetValue(ItemsSourceProperty, value);
                }
            }

            /// <summary>
            /// The constructor always builds MenuItemTemplate, so PopulateList can rely on it;
            /// menuPage and the sub-item template are handed on to every section the factory
            /// creates.
            /// </summary>
            public AccordionView(DataTemplate subMenutemTemplate, TreeModelViewPage menuPage)
            {
                this.SubMenuItemTemplate = subMenutemTemplate;
                // Each CreateContent call runs this lambda, so every list entry gets its own new
                // AccordionSectionView.
                this.MenuItemTemplate = new DataTemplate(() => new AccordionSectionView(subMenutemTemplate, this, menuPage));
                _layout.BackgroundColor = Color.Transparent;

                Content = _layout;
            }

            /// <summary>
            /// Discards all existing sections and creates one per item in list order, so a new list
            /// fully replaces the menu rather than merging with it.
            /// </summary>
            private void PopulateList()
            {
                _layout.Children.Clear();

                foreach (var item in ItemsSource)
                {
                    var child = (View)MenuItemTemplate.CreateContent();
                    // The section and its header label inherit this item as binding context;
                    // HandleMenuItemTap later reads it back from the label as a Section.
                    child.BindingContext = item;
                    _layout.Children.Add(child);
                }
            }

            /// <summary>
            /// BindableProperty callbacks must be static, so this casts the owner back and calls
            /// the instance rebuild.
            /// </summary>
            private static void PopulateList(BindableObject bindable, object oldValue, object newValue)
            {
                if (oldValue == newValue)
                    return;

                ((AccordionView)bindable).PopulateList();
            }
        }

        /// <summary>
        /// One collapsible menu entry: a tappable header row stacked above a content stack of
        /// sub-items that starts at zero height.
        /// </summary>
        public class AccordionSectionView : StackLayout
        {
            /// <summary>
            /// A different list rebuilds the child rows and also applies the current icon path.
            /// </summary>
            public static readonly BindableProperty ItemsSourceProperty = BindableProperty.Create(
               nameof(ItemsSource),
               typeof(System.Collections.IList),
               typeof(AccordionSectionView),
               null,
               BindingMode.TwoWay,
               propertyChanged: PopulateList);

            /// <summary>
            /// The change callback copies the value into the header label, whose text is what
            /// HandleMenuItemTap matches on.
            /// </summary>
            public static readonly BindableProperty TitleProperty = BindableProperty.Create(
                nameof(Title),
                typeof(string),
                typeof(AccordionSectionView),
                null,
                BindingMode.TwoWay, null,
                ChangeTitle);

            /// <summary>
            /// Has no change callback, so a new icon path only takes effect the next time
            /// PopulateList runs.
            /// </summary>
            public static readonly BindableProperty IconSourceProperty = BindableProperty.Create(
                "ImageSource",
                typeof(string),
                typeof(AccordionSectionView),
                null,
                BindingMode.TwoWay);

            /// <summary>
            /// Used only by the "Redeem Rewards" branch, to ask whether the user is on hold before
            /// opening rewards.
            /// </summary>
            FendaRex.Elnovia.Networking.ServicesClient servicesClient;
            /// <summary>
            /// Tracks whether the content stack is shown; it changes only when the section has
            /// children.
            /// </summary>
            private bool _isExpanded;
            private StackLayout _content;
            private Color _headerColor;
            private ImageSource _arrowRight;
            private ImageSource _arrowDown;
            private AbsoluteLayout _header;
            private Image _headerIcon;
            private Label _headerTitle;
            private DataTemplate _childTemplate;
            private TapGestureRecognizer menuTapRecognizer;
            TreeModelViewPage _menuPage;

            public System.Collections.IList ItemsSource
            {
                get
                {
                    return (System.Collections.IList)GetValue(ItemsSourceProperty);
                }
                set
                {
                    SetValue(ItemsSourceProperty, value);
                }
            }

            public string Title
            {
                get
                {
                    return (string)GetValue(TitleProperty);
                }
                set
                {
                    SetValue(TitleProperty, value);
                }
            }

            public string IconSource
            {
                get
                {
                    return (string)GetValue(IconSourceProperty);
                }
                set
                {
                    SetValue(IconSourceProperty, value);
                }
            }

            public AccordionSectionView(DataTemplate subMenuItemTemplate, ScrollView parent, TreeModelViewPage menuPage)
            {
                servicesClient = new ServicesClient();
       
                // A height of 0 keeps the children collapsed at first; HandleMenuItemTap later
                // sets both height and visibility.
                _content = new StackLayout { HeightRequest = 0 };
                _headerColor = Color.FromHex("#ffffff");
                _arrowRight = ImageSource.FromFile("ic_keyboard_arrow_right_white_24dp.png");
                _arrowDown = ImageSource.FromFile("ic_keyboard_arrow_down_white_24dp.png");
                _header = new AbsoluteLayout();
                _headerIcon = new Image { VerticalOptions = LayoutOptions.Center, WidthRequest = 30, HeightRequest = 30 };
                _headerTitle = new Label
                {
                    TextColor = Color.FromHex("#0a0a5f"),
                    VerticalTextAlignment = TextAlignment.Center,
                    HeightRequest = 50
                };

                _menuPage = menuPage;
                _childTemplate = subMenuItemTemplate;

                _headerTitle.BackgroundColor = _headerColor;
                _header.BackgroundColor = _headerColor;
                // With AbsoluteLayoutFlags.All the rectangles are proportional: the icon takes the
                // left 20% of the width and the title the remaining 80% against the right edge,
                // both at full height.
                _header.Children.Add(_headerIcon, new Rectangle(0, 1, 0.2, 1), AbsoluteLayoutFlags.All);
                _header.Children.Add(_headerTitle, new Rectangle(1, 1, 0.8, 1), AbsoluteLayoutFlags.All);

                this.Spacing = 0;
                this.Children.Add(_header);
                this.Children.Add(_content);

                // The header tap is the only path into both expansion and navigation for a
                // section.
                menuTapRecognizer = new TapGestureRecognizer()
                {
                    Command = new Command(async () => await HandleMenuItemTap())
                };

                _header.GestureRecognizers.Add(menuTapRecognizer);
            }

            /// <summary>
            /// Does two independent steps: it toggles expansion when there are children, then
            /// navigates by header text, so a section with children and a known title both expands
            /// and navigates.
            /// </summary>
            async Task HandleMenuItemTap()
            {
                if (_content.Children.Count > 0)
                {
                    if (_isExpanded)
                    {
                        _content.HeightRequest = 0;
                        _content.IsVisible = false;
                        _isExpanded = false;
                    }
                    else
                    {
                        // Each row is assumed to be 50 units tall, as AccordionSubSectionView
                        // requests; three children give a height of 150.
                        _content.HeightRequest = _content.Children.Count * 50;
                        _content.IsVisible = true;
                        _isExpanded = true;
                    }
                }

                // String.Equals compares exactly, including case and spacing; a title matching
                // none of these falls through to the final else.
                if(_headerTitle.Text.Equals("Home"))
                {
                    await LeftDrawerPage.Current.LaunchHomePage();
                }
                else if (_headerTitle.Text.Equals("My Profile"))
                {
                    await LeftDrawerPage.Current.LaunchMyProfile();
                }
                else if (_headerTitle.Text.Equals("Redeem Rewards"))
                {
                    // Rewards open only on an OK response whose user is not on hold; a null result
                    // or another status ends the tap with nothing shown.
                    var result = await servicesClient.GetRedeemHoldUser();
                    if (result != null && result.StatusCode == HttpStatusCode.OK)
                    {
                        var userdata = JsonConvert.DeserializeObject<RedeemUser>(result.Content);
                        if (!userdata.isUserOnHold)
                        {
                            // Cleared before launching so the redeem web page opens in merchandise
                            // mode rather than the experience marketplace.
                            AppConstants.Settings.isExperienceMarketPlace = false;
                            await LeftDrawerPage.Current.LaunchRedeemWeb("");
                        }
                        else
                        {
                            UserDialogs.Instance.Alert("Sorry, you are not authorized to access the rewards catalogue. Please contact your MSR for more details", string.Empty, "OK");
                        }
                    }

                }
                else if (_headerTitle.Text.Equals("Claim Points"))
                {
                    await LeftDrawerPage.Current.LaunchClaimCoupon();
                }
                else if (_headerTitle.Text.Equals("Security Settings"))
                {
                    await LeftDrawerPage.Current.LaunchSecuritySettings();
                }
                else if (_headerTitle.Text.Equals("Register Account"))
                {
                    await LeftDrawerPage.Current.LaunchRegistrationPage();
                }
                else if (_headerTitle.Text.Equals("Logout"))
                {
                    App.Current.Properties["IsLoggedIn"] = "True";
                    // The cached user data is dropped before the start-up page is launched.
                    Global.userdata = null;
                    await LeftDrawerPage.Current.LaunchStartUpPage();
                }
                else if (_headerTitle.Text.Equals("Q & A"))
                {
                    await LeftDrawerPage.Current.LaunchBricksPage("Q & A");
                }
                else if (_headerTitle.Text.Equals("ALNERIO Survey PWA"))
                {
                    await LeftDrawerPage.Current.LaunchPWASection("Survey");
                }
                else if (_headerTitle.Text.Equals("Quavivia PWA"))
                {
                    await LeftDrawerPage.Current.LaunchPWASection("Quavivia");
                }
                else if (_headerTitle.Text.Equals("Merchandise"))
                {
                    // Merchandise and Experience open the same LaunchRedeemWeb call; only the
                    // marketplace flag set just before tells them apart.
                    AppConstants.Settings.isExperienceMarketPlace = false;
                    await LeftDrawerPage.Current.LaunchRedeemWeb("");
                }
                else if (_headerTitle.Text.Equals("Experience"))
                {
                    AppConstants.Settings.isExperienceMarketPlace = true;
                    await LeftDrawerPage.Current.LaunchRedeemWeb("");
                }
                else if (_headerTitle.Text.Equals("About Program"))
                {
                    await LeftDrawerPage.Current.LaunchAbout();
                }
                else if (_headerTitle.Text.Equals("Reports"))
                {
                    await LeftDrawerPage.Current.LaunchReportPage();
                }
                else if (_headerTitle.Text.Equals("Redeem Points"))
                {
                    await LeftDrawerPage.Current.LaunchRedeemPoints();
                }
                else if (_headerTitle.Text.Equals("Rewards Catalogue"))
                {
                    await LeftDrawerPage.Current.LaunchRewardsCatalogue("");
                }
                else if (_headerTitle.Text.Equals("Coupon Claim History"))
                {
                    await LeftDrawerPage.Current.LaunchCouponClaimHistory();
                }
                else if (_headerTitle.Text.Equals("Claim Approval"))
                {
                    // The claim configuration id is the GUID in the menu item's Url, as for
                    // invoiceclaimsubmission.
                    var section = _headerTitle.BindingContext as Section;
                    await LeftDrawerPage.Current.LaunchClaimHistoryScreen(Util.StringUtil.ExtractGuid(section.MenuItem.Url));
                }
                else if (_headerTitle.Text.Equals("Contests"))
                {
                    await LeftDrawerPage.Current.LaunchContestsPage();
                }
                else if (_headerTitle.Text.Equals("Earn History"))
                {
                    await LeftDrawerPage.Current.LaunchEarnHistory();
                }
                else if (_headerTitle.Text.Equals("Quavivia Delight"))
                {
                    await LeftDrawerPage.Current.LaunchDefaultBanner();
                }
                else
                {
                    // Any other title is passed to the page-level handler with the Section
                    // inherited from the section's binding context; a context of another type
                    // leads to no action.
                    var section = _headerTitle.BindingContext as Section;
                    if (section != null)
                        await TreeModelViewPage.MenuItemTappedAsync(section);
                }
            }

            void ChangeTitle()
            {
                // The label text set here drives both what the header shows and the title match in
                // HandleMenuItemTap.
                _headerTitle.Text = Title;
            }

            /// <summary>
            /// Rebuilds the rows like the top-level view but leaves _isExpanded and the content
            /// height untouched, so an open section keeps its old height until the next tap
            /// recalculates it.
            /// </summary>
            void PopulateList()
            {
                _content.Children.Clear();

                foreach (var item in ItemsSource)
                {
                    var child = (View)_childTemplate.CreateContent();
                    child.BindingContext = item;
                    _content.Children.Add(child);
                }

                // The icon is applied here rather than in its own callback, so it appears only
                // once ItemsSource is assigned; a null or empty path keeps the previous icon.
                if (!string.IsNullOrEmpty(IconSource))
                {
                    _headerIcon.Source = ImageSource.FromFile(IconSource);
                }
            }

            /// <summary>
            /// Static bridge for TitleProperty; it skips the update when the old and new values are
            /// the same reference.
            /// </summary>
            static void ChangeTitle(BindableObject bindable, object oldValue, object newValue)
            {
                if (oldValue == newValue)
                    return;

                ((AccordionSectionView)bindable).ChangeTitle();
            }

            /// <summary>
            /// Static bridge for ItemsSourceProperty; reassigning the same list instance returns
            /// early without rebuilding.
            /// </summary>
            static void PopulateList(BindableObject bindable, object oldValue, object newValue)
            {
                if (oldValue == newValue)
                    return;

                ((AccordionSectionView)bindable).PopulateList();
            }
        }

        /// <summary>
        /// One sub-menu row, 50 units tall to match the height formula in HandleMenuItemTap, whose
        /// label shows the Name of its bound item.
        /// </summary>
        public class AccordionSubSectionView : AbsoluteLayout
        {
            TapGestureRecognizer subMenuTapRecognizer;
            Label title;
            Image icon;

            public AccordionSubSectionView()
            {
                this.Padding = 5;
                this.HeightRequest = 50;
                this.BackgroundColor = Color.White;

                title = new Label
                {
                    HorizontalTextAlignment = TextAlignment.Start,
                    HorizontalOptions = LayoutOptions.StartAndExpand,
                    VerticalOptions = LayoutOptions.Center
                };
                // The path resolves against the binding context that PopulateList gives the row.
                title.SetBinding(Label.TextProperty, "Name");
                title.TextColor = Color.FromHex("#B20838");
                // A left margin of 50 indents the rows under the header's icon column and keeps
                // that strip outside the label.
                title.Margin = new Thickness(50, 0, 0, 0);
                // The proportional rectangle stretches the label across the row, so most of the
                // row is tappable except the left margin.
                this.Children.Add(title, new Rectangle(0, 0.5, 1, 1), AbsoluteLayoutFlags.All);

                subMenuTapRecognizer = new TapGestureRecognizer
                {
                    Command = new Command(() => HandleSubMenuItemTap())
                };
                // The recognizer sits on the label, so only taps within the label's bounds reach
                // HandleSubMenuItemTap.
                title.GestureRecognizers.Add(subMenuTapRecognizer);
            }

            void HandleSubMenuItemTap()
            {
                // A binding context that is not a SubMenu is ignored; otherwise the item goes to
                // the page-level static handler.
                var item = title.BindingContext as SubMenu;
                if (item != null)
                    TreeModelViewPage.SubMenuItemTapped(item);
            }
        }
    }
}
