/*
 * Builds the "My Awards" card as a list cell. A five-row, three-column grid holds a title, two
 * bound figures with captions under them, a grey divider between the two sides, and two spacer
 * rows. The grid is wrapped in a shadowed frame and a padded view, then returned as a ViewCell.
 * Each label's style comes from FindStyleResource, which looks in the page's resources first and
 * then the application's. The two figures bind to paths under InfographicData, so they show data
 * only after the cell's BindingContext supplies that object.
 */
using System.ComponentModel;
using Acr.UserDialogs;
using FendaRex.Elnovia.Helpers;
using FendaRex.Elnovia.Models;
using Newtonsoft.Json;
using Plugin.Connectivity;
using Plugin.Multilingual;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace FendaRex.Elnovia.Pages
{
    public partial class HomePageHub : ContentPage, INotifyPropertyChanged
    {
        // "My Awards" card: sales count and points earned side by side.
        private ViewCell CreateMyAwardsCell()
        {
            // With zero row spacing, rows touch, so the divider pieces in rows 2 and 3 join into
            // one unbroken vertical line.
            var grid = new Grid
            {
                RowSpacing = 0
            };
            // The five rows, in order, are the title, the top spacer, the figures, the captions
            // and the bottom spacer. Each row is only as tall as its tallest child.
            grid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
            grid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
            grid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
            grid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
            grid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
            // The two star columns split the leftover width evenly. The Auto middle column is only
            // as wide as the 4-unit dividers, so each figure and its caption sit centred in their
            // own half.
            grid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(1, GridUnitType.Star) });
            grid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Auto });
            grid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(1, GridUnitType.Star) });

            var titleLabel = new Label
            {
                HorizontalOptions = LayoutOptions.Center,
                HorizontalTextAlignment = TextAlignment.Center,
                Style = FindStyleResource("hubComponentTitleLabelStyle"),
                Text = "My Awards"
            };
            // The title spans all three columns, so it centres over the whole card rather than
            // over the left column.
            Grid.SetRow(titleLabel, 0);
            Grid.SetColumn(titleLabel, 0);
            Grid.SetColumnSpan(titleLabel, 3);
            grid.Children.Add(titleLabel);

            // The spacer gives a fixed 50-unit gap below the title. Its width request does not
            // limit the row, because it spans the full grid.
            var topSpacer = new BoxView
            {
                HeightRequest = 50,
                WidthRequest = 100,
                Color = Color.Transparent
            };
            Grid.SetRow(topSpacer, 1);
            Grid.SetColumn(topSpacer, 0);
            Grid.SetColumnSpan(topSpacer, 3);
            grid.Children.Add(topSpacer);

            var salesNumberLabel = new Label
            {
                HorizontalOptions = LayoutOptions.Center,
                HorizontalTextAlignment = TextAlignment.Center,
                VerticalOptions = LayoutOptions.Center,
                VerticalTextAlignment = TextAlignment.Center,
                Style = FindStyleResource("myAwardsInfographicNumbersLabelStyle")
            };
            // No Source is set, so the path resolves against the BindingContext that the label
            // inherits from the cell. The text follows NoOfSales whenever that object raises a
            // change notification for it.
            salesNumberLabel.SetBinding(Label.TextProperty, "InfographicData.NoOfSales");
            Grid.SetRow(salesNumberLabel, 2);
            Grid.SetColumn(salesNumberLabel, 0);
            grid.Children.Add(salesNumberLabel);

            // The divider has no height request, so it fills the height of the Auto row, which the
            // taller figure label sets.
            var numbersDivider = new BoxView
            {
                WidthRequest = 4,
                Color = Color.LightGray
            };
            Grid.SetRow(numbersDivider, 2);
            Grid.SetColumn(numbersDivider, 1);
            grid.Children.Add(numbersDivider);

            var pointsNumberLabel = new Label
            {
                HorizontalOptions = LayoutOptions.Center,
                HorizontalTextAlignment = TextAlignment.Center,
                VerticalOptions = LayoutOptions.Center,
                VerticalTextAlignment = TextAlignment.Center,
                Style = FindStyleResource("myAwardsInfographicNumbersLabelStyle")
            };
            pointsNumberLabel.SetBinding(Label.TextProperty, "InfographicData.Points");
            Grid.SetRow(pointsNumberLabel, 2);
            Grid.SetColumn(pointsNumberLabel, 2);
            grid.Children.Add(pointsNumberLabel);

            // The captions are fixed strings in row 3, in the same columns as the figures they
            // describe.
            var salesTextLabel = new Label
            {
                HorizontalOptions = LayoutOptions.Center,
                HorizontalTextAlignment = TextAlignment.Center,
                VerticalOptions = LayoutOptions.Center,
                VerticalTextAlignment = TextAlignment.Center,
                Style = FindStyleResource("myAwardsInfographicTextLabelStyle"),
                Text = "Total Sales Made"
            };
            Grid.SetRow(salesTextLabel, 3);
            Grid.SetColumn(salesTextLabel, 0);
            grid.Children.Add(salesTextLabel);

            var textDivider = new BoxView
            {
                WidthRequest = 4,
                Color = Color.LightGray
            };
            Grid.SetRow(textDivider, 3);
            Grid.SetColumn(textDivider, 1);
            grid.Children.Add(textDivider);

            var pointsTextLabel = new Label
            {
                HorizontalOptions = LayoutOptions.Center,
                HorizontalTextAlignment = TextAlignment.Center,
                VerticalOptions = LayoutOptions.Center,
                VerticalTextAlignment = TextAlignment.Center,
                Style = FindStyleResource("myAwardsInfographicTextLabelStyle"),
                Text = "Total Points Earned"
            };
            Grid.SetRow(pointsTextLabel, 3);
            Grid.SetColumn(pointsTextLabel, 2);
            grid.Children.Add(pointsTextLabel);

            // This spacer mirrors the top spacer, so the figures and captions sit between two
            // equal 50-unit gaps.
            var bottomSpacer = new BoxView
            {
                HeightRequest = 50,
                WidthRequest = 100,
                Color = Color.Transparent
            };
            Grid.SetRow(bottomSpacer, 4);
            Grid.SetColumn(bottomSpacer, 0);
            Grid.SetColumnSpan(bottomSpacer, 3);
            grid.Children.Add(bottomSpacer);

            var frame = new Frame
            {
                HasShadow = true,
                Content = grid
            };

            // The 2-unit padding keeps a small margin between the framed card and the edges of the
            // cell.
            var container = new ContentView
            {
                Padding = new Thickness(2),
                Content = frame
            };

            // A new cell and view tree is built on every call, so cells returned by separate calls
            // share no controls.
            return new ViewCell
            {
                View = container
            };
        }

        /// <summary>
        /// The page's own dictionary is checked first, so a page-level style overrides an
        /// application style with the same key. The method returns null when neither dictionary has
        /// the key, and a label given a null Style keeps its default look.
        /// </summary>
        private Style FindStyleResource(string key)
        {
            object value;
            if (Resources != null && Resources.TryGetValue(key, out value))
            {
                // If the page entry exists but is not a Style, the cast yields null, and the
                // application resources are not checked.
                return value as Style;
            }
            if (Application.Current != null && Application.Current.Resources != null
                && Application.Current.Resources.TryGetValue(key, out value))
            {
                return value as Style;
            }
            return null;
        }
    }
}
