/*
 * Builds, in code, the list cell for one points history entry: a round badge showing the points
 * earned, beside a column of labelled details (coupon code, part number, description and
 * transaction date). Every value comes from a binding by property name against the cell's binding
 * context. LoadDataTemplate assembles the view tree from the inside out and returns a ViewCell,
 * using the two static helpers for the detail labels and their bound text spans. The whole content
 * shows only while the item's Expanded property is true.
 */
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using FendaRex.Elnovia.Helpers;

namespace FendaRex.Elnovia.Pages
{
    public partial class PointsHistoryPage : ContentPage
    {
        private sealed partial class PointsHistoryItemTemplate
        {
            internal object LoadDataTemplate()
            {
                // Points badge
                var pointsValueLabel = new Label
                {
                    StyleId = "PointsValueLabel"
                };
                // The "{0:0}" format drops decimals and rounds, so a PointsEarned of 12.6 shows as
                // "13".
                pointsValueLabel.SetBinding(Label.TextProperty, new Binding("PointsEarned", stringFormat: "{0:0}"));
                // A dynamic resource keeps the style linked to the "labelBoldText" resource key,
                // so a later change to that resource restyles the label.
                pointsValueLabel.SetDynamicResource(VisualElement.StyleProperty, "labelBoldText");
                pointsValueLabel.HorizontalOptions = LayoutOptions.Center;
                pointsValueLabel.VerticalOptions = LayoutOptions.Center;

                // A corner radius of half the 70-unit side turns the square frame into a circle.
                var pointsFrame = new Frame
                {
                    HeightRequest = 70d,
                    WidthRequest = 70d,
                    CornerRadius = 35f,
                    HorizontalOptions = LayoutOptions.Center,
                    VerticalOptions = LayoutOptions.Start,
                    Margin = new Thickness(0d),
                    Padding = new Thickness(0d),
                    BorderColor = new Color(0.6, 0.6, 0.6, 1d),
                    HasShadow = false,
                    Content = pointsValueLabel
                };
                Grid.SetRow(pointsFrame, 0);
                Grid.SetColumn(pointsFrame, 0);

                var pointsLayout = new StackLayout
                {
                    Margin = new Thickness(0d),
                    Padding = new Thickness(0d),
                    Spacing = 0d
                };
                // Spanning all four grid rows in column 0 keeps the badge beside the full height
                // of the details column.
                Grid.SetColumn(pointsLayout, 0);
                Grid.SetRowSpan(pointsLayout, 4);
                pointsLayout.Children.Add(pointsFrame);

                // Details
                var detailsLayout = new StackLayout
                {
                    Margin = new Thickness(0d),
                    Padding = new Thickness(5d),
                    Spacing = 0d
                };
                Grid.SetColumn(detailsLayout, 1);

                // Each detail line is one label holding a bold literal prefix span followed by a
                // bound span, so only the value part changes per item.
                var couponText = new FormattedString();
                couponText.Spans.Add(new Span { Text = "Coupon Code: ", FontAttributes = FontAttributes.Bold });
                couponText.Spans.Add(CreateBoundSpan("CouponCode", null));
                // Inside the StackLayout, the order in which labels are added sets their vertical
                // order.
                detailsLayout.Children.Add(CreateDetailLabel(0, couponText));

                var partNoText = new FormattedString();
                partNoText.Spans.Add(new Span { Text = "Part No: ", FontAttributes = FontAttributes.Bold });
                partNoText.Spans.Add(CreateBoundSpan("PartNo", null));
                detailsLayout.Children.Add(CreateDetailLabel(1, partNoText));

                var partDescriptionText = new FormattedString();
                // The description has no prefix, so it shows only the bound value.
                partDescriptionText.Spans.Add(CreateBoundSpan("PartDescription", null));
                detailsLayout.Children.Add(CreateDetailLabel(2, partDescriptionText));

                var transactionDateText = new FormattedString();
                transactionDateText.Spans.Add(new Span { Text = "Transaction Date: ", FontAttributes = FontAttributes.Bold });
                // In .NET custom formats "/" is replaced by the current culture's date separator,
                // so this shows day, month and four-digit year joined by that separator.
                transactionDateText.Spans.Add(CreateBoundSpan("TransactionDateOrder", "{0:dd/MM/yyyy}"));
                detailsLayout.Children.Add(CreateDetailLabel(3, transactionDateText));

                // The transparent 10-unit box only adds empty space below the last detail line.
                var spacer = new BoxView
                {
                    HeightRequest = 10d,
                    BackgroundColor = Color.Transparent,
                    HorizontalOptions = LayoutOptions.Center,
                    VerticalOptions = LayoutOptions.CenterAndExpand
                };
                Grid.SetRow(spacer, 3);
                Grid.SetColumn(spacer, 1);
                detailsLayout.Children.Add(spacer);

                // Grid
                var itemGrid = new Grid
                {
                    Margin = new Thickness(0d, 0d, 0d, 0d),
                    ColumnSpacing = 0d,
                    RowSpacing = 0d,
                    Padding = new Thickness(-3d, 0d, -3d, -3d)
                };
                // Star widths split the space 25 to 75, so with ColumnSpacing 0 a 400-unit-wide
                // cell gives 100 to the badge and 300 to the details.
                itemGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(25, GridUnitType.Star) });
                itemGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(75, GridUnitType.Star) });
                // Auto rows size to their content, which lets the badge's row span cover the
                // details' height.
                itemGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
                itemGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
                itemGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
                itemGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
                itemGrid.Children.Add(pointsLayout);
                itemGrid.Children.Add(detailsLayout);

                var expandedLayout = new StackLayout
                {
                    Margin = new Thickness(0d),
                    Padding = new Thickness(0d)
                };
                // Binding IsVisible to Expanded hides the grid whenever the item's Expanded value
                // is false.
                expandedLayout.SetBinding(VisualElement.IsVisibleProperty, new Binding("Expanded"));
                expandedLayout.Children.Add(itemGrid);

                var rootLayout = new StackLayout
                {
                    Margin = new Thickness(0d),
                    Padding = new Thickness(0d)
                };
                rootLayout.Children.Add(expandedLayout);

                // Returning object matches the Func<object> factory that a Xamarin.Forms
                // DataTemplate takes, so each call gives a new, independent cell.
                return new ViewCell { View = rootLayout };
            }

            /// <summary>
            /// Sets Grid row and column attached properties, applies the "labelFontFamily" dynamic
            /// style and attaches the caller's formatted text.
            /// </summary>
            private static Label CreateDetailLabel(int row, FormattedString formattedText)
            {
                var label = new Label
                {
                    VerticalOptions = LayoutOptions.Center,
                    HorizontalOptions = LayoutOptions.Start
                };
                Grid.SetRow(label, row);
                Grid.SetColumn(label, 1);
                label.SetDynamicResource(VisualElement.StyleProperty, "labelFontFamily");
                label.FormattedText = formattedText;
                return label;
            }

            /// <summary>
            /// The binding path resolves against the cell's binding context; a null stringFormat
            /// shows the value as the binding converts it, without extra formatting.
            /// </summary>
            private static Span CreateBoundSpan(string path, string stringFormat)
            {
                var span = new Span();
                span.SetBinding(Span.TextProperty, new Binding(path, stringFormat: stringFormat));
                return span;
            }
        }
    }
}
