/*
 * Builds, in code, the list cell for the home hub's claim form card. The card has a titled,
 * horizontally scrolling list of sales claim rows between two arrow labels. The list's rows and
 * header bind to Data.Items and Data.Header on the cell's binding context, and each arrow's
 * visibility binds to its own property path. A tap on a row or anywhere on the card goes to
 * ClaimFormsComponentTapped, while the arrows go to ClaimFormsPrevious_Clicked and
 * ClaimFormsNext_Clicked.
 */
using System;
using System.ComponentModel;
using Xamarin.Forms;
using Xamarin.Forms.Internals;
using Xamarin.Forms.Xaml;
using Microsoft.AppCenter.Analytics;
using FendaRex.Elnovia.Models;
using FendaRex.Elnovia.DataTemplateSelectors;

namespace FendaRex.Elnovia.Pages
{
    public partial class HomePageHub : ContentPage, INotifyPropertyChanged
    {        
        /// <summary>
        /// Nests the pieces as ViewCell, then ContentView (2 units of padding), then a shadowed
        /// Frame, then a three-column grid with the card content in the middle column.
        /// </summary>
        private ViewCell CreateClaimFormsComponentCell()
        {
            // The fixed 960 width lets the list grow wider than a narrow screen, so the enclosing
            // horizontal ScrollView has something to scroll.
            var salesList = new ListView(ListViewCachingStrategy.RecycleElement)
            {
                Margin = new Thickness(0),
                VerticalOptions = LayoutOptions.StartAndExpand,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                RowHeight = 50,
                SeparatorVisibility = SeparatorVisibility.None,
                WidthRequest = 960,
                StyleId = "SalesList",
                HeaderTemplate = new DataTemplate(CreateClaimHeaderRow),
                ItemTemplate = CreateSalesClaimRowTemplate()
            };
            // Both paths resolve against the cell's BindingContext, so each bound item needs a
            // Data member exposing Items and Header.
            salesList.SetBinding(ListView.ItemsSourceProperty, "Data.Items");
            salesList.SetBinding(ListView.HeaderProperty, "Data.Header");
            salesList.ItemSelected += ClearListItemSelection;
            // Row taps share the card's tap handler, so tapping a row and tapping the card lead to
            // the same handler.
            salesList.ItemTapped += ClaimFormsComponentTapped;

            var titleLabel = new Label { Text = "Claim Form" };
            object titleStyle;
            // Page resources are searched before application resources. If neither has the key,
            // the label keeps its default look. The cast throws if the key holds something other
            // than a Style.
            if (Resources.TryGetValue("hubComponentTitleLabelStyle", out titleStyle)
                || Application.Current.Resources.TryGetValue("hubComponentTitleLabelStyle", out titleStyle))
            {
                titleLabel.Style = (Style)titleStyle;
            }
            Grid.SetRow(titleLabel, 0);

            var salesScroll = new ScrollView
            {
                Orientation = ScrollOrientation.Horizontal,
                HorizontalOptions = LayoutOptions.StartAndExpand,
                Content = salesList
            };
            Grid.SetRow(salesScroll, 1);

            // The third row takes whatever height remains, since only rows 0 and 1 receive
            // children.
            var componentGrid = new Grid
            {
                RowDefinitions =
                {
                    new RowDefinition { Height = GridLength.Auto },
                    new RowDefinition { Height = GridLength.Auto },
                    new RowDefinition { Height = GridLength.Star }
                }
            };
            // Column 1 is the star-width column between the two 20-unit arrow columns of
            // contentGrid.
            Grid.SetColumn(componentGrid, 1);
            var componentTap = new TapGestureRecognizer();
            componentTap.Tapped += ClaimFormsComponentTapped;
            componentGrid.GestureRecognizers.Add(componentTap);
            componentGrid.Children.Add(titleLabel);
            componentGrid.Children.Add(salesScroll);

            var previousLabel = CreateClaimFormsArrowLabel("<", "IsClaimFormsPreviousVisible", LayoutOptions.Start, ClaimFormsPrevious_Clicked);
            Grid.SetColumn(previousLabel, 0);

            var nextLabel = CreateClaimFormsArrowLabel(">", "IsClaimFormsNextVisible", LayoutOptions.End, ClaimFormsNext_Clicked);
            Grid.SetColumn(nextLabel, 2);

            var contentGrid = new Grid
            {
                ColumnDefinitions =
                {
                    new ColumnDefinition { Width = new GridLength(20) },
                    new ColumnDefinition { Width = GridLength.Star },
                    new ColumnDefinition { Width = new GridLength(20) }
                }
            };
            contentGrid.Children.Add(componentGrid);
            contentGrid.Children.Add(previousLabel);
            contentGrid.Children.Add(nextLabel);

            var frame = new Frame
            {
                HasShadow = true,
                Content = contentGrid
            };

            var container = new ContentView
            {
                Padding = new Thickness(2),
                Content = frame
            };

            var cell = new ViewCell { View = container };
            // Views built in code get no name scope of their own. Registering the list here lets
            // FindByName("SalesList") on the cell return it.
            var nameScope = new NameScope();
            NameScope.SetNameScope(cell, nameScope);
            ((INameScope)nameScope).RegisterName("SalesList", salesList);
            return cell;
        }

        /// <summary>
        /// Creates a 20 by 40 arrow label on a half-transparent black background ("#80" alpha). Its
        /// visibility follows the given binding path, and taps invoke the given handler.
        /// </summary>
        private Label CreateClaimFormsArrowLabel(string text, string visibilityPath, LayoutOptions horizontalOptions, EventHandler tappedHandler)
        {
            var label = new Label
            {
                Text = text,
                FontFamily = "Segoe MDL2 Assets",
                FontSize = Device.GetNamedSize(NamedSize.Large, typeof(Label)),
                VerticalTextAlignment = TextAlignment.Center,
                HorizontalTextAlignment = TextAlignment.Center,
                TextColor = Color.White,
                BackgroundColor = Color.FromHex("#80000000"),
                WidthRequest = 20,
                HeightRequest = 40,
                HorizontalOptions = horizontalOptions,
                VerticalOptions = LayoutOptions.Center
            };
            // The binding path resolves against the binding context the label inherits from the
            // cell, so the arrow hides whenever that property is false.
            label.SetBinding(VisualElement.IsVisibleProperty, visibilityPath);
            var tap = new TapGestureRecognizer();
            tap.Tapped += tappedHandler;
            label.GestureRecognizers.Add(tap);
            return label;
        }
    }
}
