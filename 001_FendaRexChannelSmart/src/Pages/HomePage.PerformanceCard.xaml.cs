/*
 * Builds the home page's performance card and handles page-level sizing and back navigation. The
 * constructor wires the custom back button, whose handler opens a store or user profile depending
 * on AppData.UserRoles. OnSizeAllocated adjusts the chart height and the scroll areas each time
 * the page gets a new size. CreatePerformanceViewCell assembles the card in code: its labels bind
 * by property name to whatever object becomes the cell's binding context, and its styles and
 * colors come from FindResource. ChartView narrows a chart's binding context to
 * PerformanceMsgContent, and ContentViewCell draws a fixed key/value badge from a ViewDataModel.
 */
using System;
using System.ComponentModel;
using System.Linq;
using FendaRex.Elnovia.Constants;
using FendaRex.Elnovia.Controllers;
using FendaRex.Elnovia.Controllers.Services;
using FendaRex.Elnovia.Helpers;
using FendaRex.Elnovia.Models;
using FendaRex.Elnovia.Pages.Navigation;
using FendaRex.Elnovia.UiHelpers;
using FendaRex.Elnovia.ViewModels;
using Microcharts;
using Xamarin.Forms;
using Xamarin.Forms.PlatformConfiguration;
using Xamarin.Forms.PlatformConfiguration.iOSSpecific;
using Xamarin.Forms.Xaml;
using Application = Xamarin.Forms.Application;

namespace FendaRex.Elnovia.Pages
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class HomePage : ContentPage, INotifyPropertyChanged
    {
        public HomePage()
        {
            InitializeComponent();
            // The handler is attached once, in the constructor, and stays attached for the page's
            // lifetime.
            customBackButtonIcon.Clicked+= CustomBackButtonIcon_Clicked;
        }

        protected override void OnSizeAllocated(double width, double height)
        {
            // The base call runs first; the code below only changes size requests on child views.
            base.OnSizeAllocated(width, height);
            /*
             *  Resetting chart when orientation is changed
             */
            if (width > height)
            {
                // Landscape, meaning width strictly greater than height, only lowers the chart.
                // For example, 300 becomes 150, but 120 stays 120. A square size falls through to
                // the portrait branch.
                if (chartView.HeightRequest > 150)
                    chartView.HeightRequest = 150;
            }
            else
            {
                // Portrait sets a floor rather than a fixed value. For example, 200 becomes 300,
                // while 450 is left alone.
                if (chartView.HeightRequest < 300)
                    chartView.HeightRequest = 300;
                // The scroll sizing below applies only when the single-column layout is visible.
                // In landscape, the scroll sizes keep whatever values they had.
                if (showInOnColumn.IsVisible)
                {
                    // Reserves 60 units of width. The outer scroll's height subtracts the current
                    // rendered heights of both the message and target stacks.
                    mainScroll.WidthRequest = width - 60;
                    mainScroll.HeightRequest = height - msgStackLayout.Height - targetStackLayout.Height;
                    // The inner scroll is the outer area divided by 1.15, so about 87 percent of
                    // it, and its height subtracts only the target stack. For example, width 400,
                    // height 800 and a target stack of 100 give widthValue ≈ 295.7 and heightValue
                    // ≈ 608.7.
                    widthValue = (width - 60)/1.15;
                    heightValue = (height - targetStackLayout.Height)/1.15;
                    scroll.WidthRequest = widthValue;
                    scroll.HeightRequest = heightValue;
                }
            }
        }

        private void CustomBackButtonIcon_Clicked(object sender, EventArgs e)
        {
            // Store roles open the store profile keyed by StoreID; every other role opens the user
            // profile with its role and UserID.
            if (AppData.UserRoles.IsStoreRole())
            {
                var newStoreProfileModel = new StoreProfileModel {StoreId = AppData.UserRoles.StoreID};
                // Each press builds a fresh model and calls LoadUptoDatedVisits on it before
                // handing it to ProfileNavigation.
                newStoreProfileModel.LoadUptoDatedVisits();
                new ProfileNavigation().Push<StoreProfileModel>(newStoreProfileModel);
            }
            else
            {
                var newUserProfileModel = new UserProfileModel
                    {Role = AppData.UserRoles.GetRole(), UserId = AppData.UserRoles.UserID};
                newUserProfileModel.LoadUptoDatedVisits();
                new ProfileNavigation().Push<UserProfileModel>(newUserProfileModel);
            }
        }

        private object FindResource(string key)
        {
            // A key defined in the page's own Resources wins over the same key at application
            // level. The null check covers a page with no dictionary.
            if (Resources != null && Resources.TryGetValue(key, out var value))
                return value;
            // Falls back to the application dictionary, whose Xamarin.Forms indexer throws
            // KeyNotFoundException when the key is absent. The casts at the call sites then throw
            // if the value has a different type.
            return Application.Current.Resources[key];
        }

        //Performance card shown in the home page list.
        private ViewCell CreatePerformanceViewCell()
        {
            var performanceHeaderLabel = new Label
            {
                StyleId = "PerformanceHeaderLabel",
                Style = (Style) FindResource("hubComponentTitleLabelStyle"),
                FontSize = 24,
                HorizontalOptions = LayoutOptions.Center,
                VerticalOptions = LayoutOptions.Start
            };
            // Binding paths are plain strings resolved against the cell's BindingContext. A name
            // that does not match a property leaves the label empty instead of throwing.
            performanceHeaderLabel.SetBinding(Label.TextProperty, "SectionTitle");

            var headerMessageLabel = new Label
            {
                StyleId = "lblHeaderMsg",
                FontSize = 15,
                Style = (Style) FindResource("hubComponentTitleLabelStyle"),
                HorizontalOptions = LayoutOptions.FillAndExpand
            };
            headerMessageLabel.SetBinding(VisualElement.IsVisibleProperty, "ShowInfomsg");
            headerMessageLabel.SetBinding(Label.TextProperty, "infoMsg");

            var targetSpan = new Span
            {
                TextColor = (Color) FindResource("primaryButtonBackgroundColor"),
                FontAttributes = FontAttributes.Bold,
                FontSize = 18
            };
            // Only the middle span is bound. For example, TargetMsg "120" renders as "Your target
            // is 120 MT".
            targetSpan.SetBinding(Span.TextProperty, "TargetMsg");

            var targetMessageLabel = new Label
            {
                StyleId = "lblTargetMsg"
            };
            // The target, points-away and promotion-end labels all bind IsVisible to showAwayMsg,
            // so they appear and disappear together.
            targetMessageLabel.SetBinding(VisualElement.IsVisibleProperty, "showAwayMsg");
            targetMessageLabel.FormattedText = new FormattedString
            {
                Spans =
                {
                    new Span {Text = "Your target is ", FontAttributes = FontAttributes.Bold, FontSize = 18},
                    targetSpan,
                    new Span {Text = " MT", FontAttributes = FontAttributes.Bold, FontSize = 18}
                }
            };

            var toAchieveSpan = new Span
            {
                TextColor = (Color) FindResource("primaryButtonBackgroundColor"),
                FontAttributes = FontAttributes.Bold,
                FontSize = 18
            };
            // Same pattern as the target line: toAchieve "35" renders as "You are currently 35 MT
            // away from your target".
            toAchieveSpan.SetBinding(Span.TextProperty, "toAchieve");

            var pointsAwayLabel = new Label
            {
                StyleId = "infoPointsAway",
                FontSize = 16
            };
            pointsAwayLabel.SetBinding(VisualElement.IsVisibleProperty, "showAwayMsg");
            pointsAwayLabel.FormattedText = new FormattedString
            {
                Spans =
                {
                    new Span {Text = "You are currently ", FontAttributes = FontAttributes.Bold, FontSize = 18},
                    toAchieveSpan,
                    new Span {Text = " MT away from your target", FontAttributes = FontAttributes.Bold, FontSize = 18}
                }
            };

            var promotionEndDateLabel = new Label
            {
                StyleId = "lblPromotionEndDate",
                FontSize = 16,
                TextColor = Color.Black
            };
            promotionEndDateLabel.SetBinding(VisualElement.IsVisibleProperty, "showAwayMsg");
            promotionEndDateLabel.SetBinding(Label.TextProperty, "PromotionEndInfo");
            promotionEndDateLabel.FontAttributes = FontAttributes.Bold;

            // This is the library's ChartView, not the ChartView subclass declared below. Nothing
            // is bound on it with SetBinding; its content is handled by the BindingContextChanged
            // handler.
            var performanceChart = new Microcharts.Forms.ChartView
            {
                HeightRequest = 300,
                Margin = 16
            };
            // The chart inherits the cell's context, so this handler runs each time that inherited
            // context changes.
            performanceChart.BindingContextChanged += ChartView_BindingContextChanged;

            // The percentage label shares the Grid's single cell with the chart, so it is drawn
            // centered on top of the chart rather than below it.
            var percentageLabel = new Label
            {
                VerticalOptions = LayoutOptions.Center,
                HorizontalOptions = LayoutOptions.Center,
                FontSize = 30
            };
            percentageLabel.SetBinding(Label.TextProperty, "PerfPercentageDisplay");
            percentageLabel.FontAttributes = FontAttributes.Bold;

            var achievedNumberLabel = new Label
            {
                StyleId = "lblAchievedNumber",
                HorizontalOptions = LayoutOptions.Center,
                VerticalOptions = LayoutOptions.Center
            };
            achievedNumberLabel.SetBinding(Label.TextProperty, "actualAchievedDisplay");
            achievedNumberLabel.FontSize = 24;
            // White text sits on the badge frame filled with primaryButtonBackgroundColor.
            achievedNumberLabel.TextColor = Color.White;
            achievedNumberLabel.FontAttributes = FontAttributes.Bold;

            var achievedTextLabel = new Label
            {
                StyleId = "lblAchievedNumberText",
                Text = "Achieved",
                HorizontalOptions = LayoutOptions.Center,
                VerticalOptions = LayoutOptions.Center,
                FontSize = 18,
                TextColor = Color.White,
                FontAttributes = FontAttributes.Bold
            };

            // The Children order is the on-screen order, top to bottom: title, info message, the
            // three away-message labels, the chart with its overlay, and the achieved badge.
            return new ViewCell
            {
                View = new ContentView
                {
                    Padding = 2,
                    Content = new Frame
                    {
                        HasShadow = true,
                        Content = new StackLayout
                        {
                            Orientation = StackOrientation.Vertical,
                            Children =
                            {
                                performanceHeaderLabel,
                                headerMessageLabel,
                                targetMessageLabel,
                                pointsAwayLabel,
                                promotionEndDateLabel,
                                new Grid
                                {
                                    Children =
                                    {
                                        performanceChart,
                                        percentageLabel
                                    }
                                },
                                new Frame
                                {
                                    BackgroundColor = (Color) FindResource("primaryButtonBackgroundColor"),
                                    CornerRadius = 19,
                                    WidthRequest = 200,
                                    HeightRequest = 65,
                                    HorizontalOptions = LayoutOptions.Center,
                                    VerticalOptions = LayoutOptions.Start,
                                    Content = new StackLayout
                                    {
                                        Orientation = StackOrientation.Vertical,
                                        Children =
                                        {
                                            achievedNumberLabel,
                                            achievedTextLabel
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
            };
        }
    }

    /// <summary>
    /// Replaces the chart's BindingContext with one typed as PerformanceMsgContent, backed by its
    /// own bindable property.
    /// </summary>
    public class ChartView : Microcharts.Forms.ChartView
    {
        /// <summary>
        /// A plain auto-property with no change notification, so bindings never see updates to it.
        /// </summary>
        public PerformanceMsgContent MyPerformanceMsg { get; set; }
        /// <summary>
        /// The default value is created once, when this static field is initialised. Every
        /// ChartView that has not been given a value therefore returns that same
        /// PerformanceMsgContent instance.
        /// </summary>
        public new static readonly BindableProperty BindingContextProperty =
            BindableProperty.Create(propertyName: "BindingContext", declaringType: typeof(ChartView),
                returnType: typeof(PerformanceMsgContent), defaultValue: new PerformanceMsgContent());

        /// <summary>
        /// Declared with new, so it hides rather than overrides the base member. Code holding the
        /// view as an Element or BindableObject, and context inherited from a parent, uses the base
        /// BindingContextProperty; only access through a ChartView reference reads this one.
        /// </summary>
        public new PerformanceMsgContent BindingContext
        {
            // The cast is safe only because the property's return type restricts stored values to
            // PerformanceMsgContent.
            get { return (PerformanceMsgContent) GetValue(BindingContextProperty); }
            set { SetValue(BindingContextProperty, value); }
        }
    }

    //This is the view cell to be placed inside the custom collection model.
    public class ContentViewCell : ViewCell
    {
        /// <summary>
        /// The layout is built once from dataModel. Value and Key are copied into Text at
        /// construction with no bindings, so later changes to the model are not shown. A null
        /// dataModel throws when Value is read.
        /// </summary>
        public ContentViewCell(ViewDataModel dataModel)
        {
            View = new StackLayout
            {
                Children =
                {
                    new ContentView
                    {
                        Padding = 2,
                        Content = new Frame
                        {
                            Content = new StackLayout
                            {
                                Children =
                                {
                                    new Frame
                                    {
                                        // Reads the color straight from application resources,
                                        // with no page-level lookup first, so a missing key throws
                                        // here.
                                        BackgroundColor =
                                            (Color) Application.Current.Resources["primaryButtonBackgroundColor"],
                                        CornerRadius = 19,
                                        WidthRequest = 200,
                                        HeightRequest = 65,
                                        HorizontalOptions = LayoutOptions.Center,
                                        VerticalOptions = LayoutOptions.Start,
                                        Content = new StackLayout
                                        {
                                            Orientation = StackOrientation.Horizontal,
                                            Children =
                                            {
                                                new Label
                                                {
                                                    // The horizontal stack puts Value to the left of
                                                    // Key. For example, Value "12" with Key "Orders"
                                                    // renders as "12 Orders" on the colored badge.
                                                    FontSize = 24,
                                                    TextColor = Color.White,
                                                    FontAttributes = FontAttributes.Bold,
                                                    HorizontalOptions = LayoutOptions.Center,
                                                    VerticalOptions = LayoutOptions.Center,
                                                    Text = dataModel.Value
                                                },
                                                new Label
                                                {
                                                    FontSize = 18,
                                                    TextColor = Color.White,
                                                    FontAttributes = FontAttributes.Bold,
                                                    HorizontalOptions = LayoutOptions.Center,
                                                    VerticalOptions = LayoutOptions.Center,
                                                    Text = dataModel.Key
                                                }
                                            }
                                        },
                                    }
                                }
                            },
                            HasShadow = true
                        }
                    }
                }
            };
        }
    }
}
