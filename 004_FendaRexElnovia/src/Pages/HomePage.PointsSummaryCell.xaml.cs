/*
 * Builds, in code, the list cell for a points summary. The cell shows a bold title, a framed
 * scrollable text block, a framed grid of available, earned and redeemed points, and a tappable
 * statement link. Every shown text and most visibility flags come from bindings, so a cell only
 * shows data once it has a BindingContext. The link's taps go to PointStatementLink_Tapped on the
 * page.
 */
using ImageCircle.Forms.Plugin.Abstractions;
using FendaRex.Elnovia.Helpers;
using FendaRex.Elnovia.Models;
using Xamarin.Forms.Xaml;
using System.ComponentModel;
using ToolbarItem = Xamarin.Forms.ToolbarItem;
using Xamarin.Forms;
using FreshMvvm;
using Newtonsoft.Json;
using Microcharts;
using Rg.Plugins.Popup;
using Rg.Plugins.Popup.Services;
using Device = Xamarin.Forms.Device;
using Xamarin.Essentials;



namespace FendaRex.Elnovia.Pages
{
    //[XamlCompilation(XamlCompilationOptions.Compile)] one is on HomePage.CmsMessageTemplates
    public partial class HomePage : ContentPage
    {
        /// <summary>
        /// Each call builds a new control tree, so cells never share controls. All bindings resolve
        /// against the ViewCell's BindingContext, which its child views inherit. The ViewCell is
        /// returned typed as object, so callers receive it without its cell type.
        /// </summary>
        private object CreatePointsSummaryCell()
        {
            // The 2-unit padding keeps the outer frames off the cell edges.
            var container = new ContentView { Padding = new Thickness(2) };
            var rowLayout = new StackLayout();

            var titleLabel = new Label
            {
                HorizontalOptions = LayoutOptions.CenterAndExpand,
                FontAttributes = FontAttributes.Bold
            };
            titleLabel.SetBinding(Label.TextProperty, "DisplayName");
            rowLayout.Children.Add(titleLabel);

            var contentFrame = new Frame
            {
                HasShadow = true,
                BorderColor = Color.Black,
                CornerRadius = 5f
            };
            // When displayContent is false, the whole content frame, including its scroll area, is
            // hidden, and the StackLayout closes the gap.
            contentFrame.SetBinding(VisualElement.IsVisibleProperty, "displayContent");

            var contentGrid = new Grid
            {
                HorizontalOptions = LayoutOptions.Center,
                Margin = new Thickness(0),
                Padding = new Thickness(0)
            };

            // The fixed 50-unit height keeps long content from growing the cell; extra text
            // scrolls inside, and the vertical bar stays shown even when nothing overflows.
            var contentScroll = new ScrollView
            {
                HeightRequest = 50d,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalScrollBarVisibility = ScrollBarVisibility.Always
            };

            var contentStack = new StackLayout();
            var contentLabel = new Label
            {
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.Start
            };
            // The binding path is used exactly as spelled; it must match the bound object's
            // property name character for character, or the label stays empty.
            contentLabel.SetBinding(Label.TextProperty, "TempliateContent");
            contentStack.Children.Add(contentLabel);

            contentScroll.Content = contentStack;
            contentGrid.Children.Add(contentScroll);
            contentFrame.Content = contentGrid;
            rowLayout.Children.Add(contentFrame);

            var pointsFrame = new Frame
            {
                HasShadow = true,
                BorderColor = Color.Black,
                CornerRadius = 5f
            };

            // The grid has four equal star rows and three columns. The outer star columns split
            // the width left after the Auto middle column, which sizes to its widest child.
            // Available points take column 1, rows 0–1, on top. Earned points take column 0 and
            // redeemed points take column 2, both in rows 2–3 below.
            var pointsGrid = new Grid { BackgroundColor = Color.White };
            pointsGrid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(1, GridUnitType.Star) });
            pointsGrid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(1, GridUnitType.Star) });
            pointsGrid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(1, GridUnitType.Star) });
            pointsGrid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(1, GridUnitType.Star) });
            pointsGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(1, GridUnitType.Star) });
            pointsGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Auto });
            pointsGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(1, GridUnitType.Star) });

            var lblAvailablePointsHeader = new Label
            {
                StyleId = "lblAvailablePointsHeader",
                HorizontalOptions = LayoutOptions.CenterAndExpand,
                FontSize = 13d,
                FontAttributes = FontAttributes.Bold
            };
            Grid.SetColumn(lblAvailablePointsHeader, 1);
            Grid.SetRow(lblAvailablePointsHeader, 0);
            // Only the header's visibility is bound; the value label under it has no visibility
            // binding, so the value still shows when the header is hidden.
            lblAvailablePointsHeader.SetBinding(VisualElement.IsVisibleProperty, "IsToDisplayAvaliableBalance");
            lblAvailablePointsHeader.SetBinding(Label.TextProperty, "AvaliableBalanceLable");
            pointsGrid.Children.Add(lblAvailablePointsHeader);

            var lblAvailablePointsValue = new Label
            {
                StyleId = "lblAvailablePointsValue",
                HorizontalOptions = LayoutOptions.CenterAndExpand
            };
            Grid.SetColumn(lblAvailablePointsValue, 1);
            Grid.SetRow(lblAvailablePointsValue, 1);
            lblAvailablePointsValue.SetBinding(Label.TextProperty, "AvailablePoints");
            pointsGrid.Children.Add(lblAvailablePointsValue);

            var lblEarnedPointsHeader = new Label
            {
                StyleId = "lblEarnedPointsHeader",
                HorizontalOptions = LayoutOptions.CenterAndExpand,
                FontSize = 13d,
                FontAttributes = FontAttributes.Bold
            };
            Grid.SetColumn(lblEarnedPointsHeader, 0);
            Grid.SetRow(lblEarnedPointsHeader, 2);
            // As with the available header, hiding this header leaves lblEarnedPointsValue
            // visible.
            lblEarnedPointsHeader.SetBinding(VisualElement.IsVisibleProperty, "IsToDisplayEarnedPoints");
            lblEarnedPointsHeader.SetBinding(Label.TextProperty, "EarnedPointLable");
            pointsGrid.Children.Add(lblEarnedPointsHeader);

            var lblEarnedPointsValue = new Label
            {
                StyleId = "lblEarnedPointsValue",
                HorizontalOptions = LayoutOptions.CenterAndExpand
            };
            Grid.SetColumn(lblEarnedPointsValue, 0);
            Grid.SetRow(lblEarnedPointsValue, 3);
            lblEarnedPointsValue.SetBinding(Label.TextProperty, "EarnedPoints");
            pointsGrid.Children.Add(lblEarnedPointsValue);

            var lblRedeemedPointsHeader = new Label
            {
                StyleId = "lblRedeemedPointsHeader",
                HorizontalOptions = LayoutOptions.CenterAndExpand,
                FontSize = 13d,
                FontAttributes = FontAttributes.Bold
            };
            Grid.SetColumn(lblRedeemedPointsHeader, 2);
            Grid.SetRow(lblRedeemedPointsHeader, 2);
            // The IsVisible path is spelled differently from the RedeemedPoints text path and must
            // match the bound object as written.
            lblRedeemedPointsHeader.SetBinding(VisualElement.IsVisibleProperty, "IsToDisplayRedemeedPoints");
            lblRedeemedPointsHeader.SetBinding(Label.TextProperty, "RedeemedPointsLable");
            pointsGrid.Children.Add(lblRedeemedPointsHeader);

            var lblRedeemedPointsValue = new Label
            {
                StyleId = "lblRedeemedPointsValue",
                HorizontalOptions = LayoutOptions.CenterAndExpand
            };
            Grid.SetColumn(lblRedeemedPointsValue, 2);
            Grid.SetRow(lblRedeemedPointsValue, 3);
            lblRedeemedPointsValue.SetBinding(Label.TextProperty, "RedeemedPoints");
            pointsGrid.Children.Add(lblRedeemedPointsValue);

            pointsFrame.Content = pointsGrid;
            rowLayout.Children.Add(pointsFrame);

            var statementLinkLabel = new Label();
            statementLinkLabel.SetBinding(Label.TextProperty, "pointsStatementLink");
            // The label's text and its visibility come from two separate properties,
            // pointsStatementLink and pointsStatement.
            statementLinkLabel.SetBinding(VisualElement.IsVisibleProperty, "pointsStatement");
            // The page resources are searched first; only if the key is missing there is the
            // application's dictionary tried. If neither has "linkLabelStyle", the label keeps the
            // default style. The out variable declared in the first test is reused by the second.
            if ((Resources != null && Resources.TryGetValue("linkLabelStyle", out var linkStyle))
                || (Application.Current != null && Application.Current.Resources.TryGetValue("linkLabelStyle", out linkStyle)))
            {
                statementLinkLabel.Style = (Style)linkStyle;
            }
            // A value set directly on the control takes precedence over any HorizontalOptions
            // setter in the applied style.
            statementLinkLabel.HorizontalOptions = LayoutOptions.EndAndExpand;
            var statementTap = new TapGestureRecognizer();
            // Each cell adds its own recognizer, but all of them share the page's single handler.
            statementTap.Tapped += PointStatementLink_Tapped;
            statementLinkLabel.GestureRecognizers.Add(statementTap);
            rowLayout.Children.Add(statementLinkLabel);

            container.Content = rowLayout;
            // The padded container becomes the ViewCell's View, and the cell is the only object
            // returned.
            return new ViewCell { View = container };
        }
    }
}
