using System;
using System.ComponentModel;
#if FOREIGN // BaseModel context of another app: out of the build
using FendaRex.Elnovia.Connection;
using FendaRex.Elnovia.Pages.Helpers;
using FendaRex.Elnovia.Resources.Strings;
#endif
using FreshMvvm;
using Plugin.Multilingual;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace FendaRex.Elnovia.Pages
{
    public partial class HubPage : ContentPage
    {
#if FOREIGN // BaseModel context of another app: out of the build
        BaseModel Context =>BindingContext as BaseModel;
        public HubPage()
        {
            InitializeComponent();
            this.Title = AppResources.Ranking;
        }

        public void PointStatementLink_Tapped(object sender, EventArgs e)
        {
            // The link comes from the page's binding context, not from the tapped item, so every
            // cell opens the same statement. This needs BindingContext to be a BaseModel with a
            // non-null Member; otherwise the cast gives null and this line throws.
            HelperMethods.OpenHyperLink(this, Context.Member.PointStatementLink);
        }
#endif

        private Style LinkLabelStyle
        {
            get
            {
                object style;
                // Page resources are checked before application resources, so a page-level
                // "linkLabelStyle" overrides the app-wide one. If neither defines it, this returns
                // null and the label keeps the default look.
                if (this.Resources != null && this.Resources.TryGetValue("linkLabelStyle", out style))
                {
                    return style as Style;
                }
                if (Application.Current != null && Application.Current.Resources != null
                    && Application.Current.Resources.TryGetValue("linkLabelStyle", out style))
                {
                    return style as Style;
                }
                return null;
            }
        }

        private DataTemplate CreatePointsTemplate()
        {
            // The factory runs once per realized cell, so each item gets its own views. The
            // bindings below resolve against that item's properties.
            return new DataTemplate(() =>
            {
                var titleLabel = new Label
                {
                    HorizontalOptions = LayoutOptions.CenterAndExpand,
                    FontAttributes = FontAttributes.Bold
                };
                // Binding paths here and below are matched by exact property name, including case
                // and spelling. A path with no matching property fails without an error and leaves
                // the target at its default.
                titleLabel.SetBinding(Label.TextProperty, "DisplayName");

                var contentLabel = new Label
                {
                    HorizontalOptions = LayoutOptions.FillAndExpand,
                    VerticalOptions = LayoutOptions.Start
                };
                contentLabel.SetBinding(Label.TextProperty, "TempliateContent");

                var contentStack = new StackLayout();
                contentStack.Children.Add(contentLabel);

                // The fixed height of 50 keeps long content from stretching the cell; extra text
                // scrolls inside this view instead.
                var contentScroll = new ScrollView
                {
                    HeightRequest = 50,
                    HorizontalOptions = LayoutOptions.FillAndExpand,
                    VerticalScrollBarVisibility = ScrollBarVisibility.Always,
                    Content = contentStack
                };

                var contentGrid = new Grid
                {
                    HorizontalOptions = LayoutOptions.Center,
                    Margin = new Thickness(0),
                    Padding = new Thickness(0)
                };
                contentGrid.Children.Add(contentScroll);

                var contentFrame = new Frame
                {
                    HasShadow = true,
                    BorderColor = Color.Black,
                    CornerRadius = 5,
                    Content = contentGrid
                };
                // This hides the whole content frame, border included, rather than just the text.
                contentFrame.SetBinding(VisualElement.IsVisibleProperty, "displayContent");

                var pointsGrid = new Grid
                {
                    BackgroundColor = Color.White
                };
                // There are four equal star rows. Available points use rows 0-1 in the middle
                // column; earned and redeemed use rows 2-3 in the outer columns.
                pointsGrid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(1, GridUnitType.Star) });
                pointsGrid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(1, GridUnitType.Star) });
                pointsGrid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(1, GridUnitType.Star) });
                pointsGrid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(1, GridUnitType.Star) });
                pointsGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(1, GridUnitType.Star) });
                // The middle Auto column takes the width of the available-points labels. The two
                // star columns split the remaining width equally, keeping the earned and redeemed
                // columns symmetric.
                pointsGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Auto });
                pointsGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(1, GridUnitType.Star) });

                var lblAvailablePointsHeader = new Label
                {
                    HorizontalOptions = LayoutOptions.CenterAndExpand,
                    FontSize = 13,
                    FontAttributes = FontAttributes.Bold
                };
                Grid.SetColumn(lblAvailablePointsHeader, 1);
                Grid.SetRow(lblAvailablePointsHeader, 0);
                // Only the caption's visibility is bound; the value label below stays visible even
                // when its caption is hidden.
                lblAvailablePointsHeader.SetBinding(VisualElement.IsVisibleProperty, "IsToDisplayAvaliableBalance");
                lblAvailablePointsHeader.SetBinding(Label.TextProperty, "AvaliableBalanceLable");
                pointsGrid.Children.Add(lblAvailablePointsHeader);

                var lblAvailablePointsValue = new Label
                {
                    HorizontalOptions = LayoutOptions.CenterAndExpand
                };
                Grid.SetColumn(lblAvailablePointsValue, 1);
                Grid.SetRow(lblAvailablePointsValue, 1);
                lblAvailablePointsValue.SetBinding(Label.TextProperty, "AvailablePoints");
                pointsGrid.Children.Add(lblAvailablePointsValue);

                var lblEarnedPointsHeader = new Label
                {
                    HorizontalOptions = LayoutOptions.CenterAndExpand,
                    FontSize = 13,
                    FontAttributes = FontAttributes.Bold
                };
                Grid.SetColumn(lblEarnedPointsHeader, 0);
                Grid.SetRow(lblEarnedPointsHeader, 2);
                // Earned sits in column 0 and redeemed in column 2, one row pair below available,
                // so the three values form a triangle.
                lblEarnedPointsHeader.SetBinding(VisualElement.IsVisibleProperty, "IsToDisplayEarnedPoints");
                lblEarnedPointsHeader.SetBinding(Label.TextProperty, "EarnedPointLable");
                pointsGrid.Children.Add(lblEarnedPointsHeader);

                var lblEarnedPointsValue = new Label
                {
                    HorizontalOptions = LayoutOptions.CenterAndExpand
                };
                Grid.SetColumn(lblEarnedPointsValue, 0);
                Grid.SetRow(lblEarnedPointsValue, 3);
                lblEarnedPointsValue.SetBinding(Label.TextProperty, "EarnedPoints");
                pointsGrid.Children.Add(lblEarnedPointsValue);

                var lblRedeemedPointsHeader = new Label
                {
                    HorizontalOptions = LayoutOptions.CenterAndExpand,
                    FontSize = 13,
                    FontAttributes = FontAttributes.Bold
                };
                Grid.SetColumn(lblRedeemedPointsHeader, 2);
                Grid.SetRow(lblRedeemedPointsHeader, 2);
                lblRedeemedPointsHeader.SetBinding(VisualElement.IsVisibleProperty, "IsToDisplayRedemeedPoints");
                lblRedeemedPointsHeader.SetBinding(Label.TextProperty, "RedeemedPointsLable");
                pointsGrid.Children.Add(lblRedeemedPointsHeader);

                var lblRedeemedPointsValue = new Label
                {
                    HorizontalOptions = LayoutOptions.CenterAndExpand
                };
                Grid.SetColumn(lblRedeemedPointsValue, 2);
                Grid.SetRow(lblRedeemedPointsValue, 3);
                lblRedeemedPointsValue.SetBinding(Label.TextProperty, "RedeemedPoints");
                pointsGrid.Children.Add(lblRedeemedPointsValue);

                var pointsFrame = new Frame
                {
                    HasShadow = true,
                    BorderColor = Color.Black,
                    CornerRadius = 5,
                    Content = pointsGrid
                };

                // The style is read when the factory runs, so a resource added after that point
                // does not reach cells already built.
                var statementLabel = new Label
                {
                    Style = LinkLabelStyle,
                    HorizontalOptions = LayoutOptions.EndAndExpand
                };
                statementLabel.SetBinding(Label.TextProperty, "pointsStatementLink");
                // The link text and its visibility come from separate item properties, and both
                // must be set for the link to show.
                statementLabel.SetBinding(VisualElement.IsVisibleProperty, "pointsStatement");
                var statementTap = new TapGestureRecognizer();
                // The handler is attached in every cell, but each one reads the same page-level
                // link.
                statementTap.Tapped += PointStatementLink_Tapped;
                statementLabel.GestureRecognizers.Add(statementTap);

                // Children are stacked top to bottom in the order they are added: title, content,
                // points, then link.
                var itemStack = new StackLayout();
                itemStack.Children.Add(titleLabel);
                itemStack.Children.Add(contentFrame);
                itemStack.Children.Add(pointsFrame);
                itemStack.Children.Add(statementLabel);

                var itemView = new ContentView
                {
                    Padding = new Thickness(2),
                    Content = itemStack
                };

                // The view is wrapped in a ViewCell because a ListView item template must produce
                // a Cell, not a bare View.
                return new ViewCell { View = itemView };
            });
        }
    }
}
