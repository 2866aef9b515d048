/*
 * Builds, in code, the cell template for the My Awards infographic on the hub page: a shadowed
 * frame around a five-row, three-column grid. Two number labels bind to InfographicData.NoOfSales
 * and InfographicData.Points on the cell's binding context. The rows run title, spacer, numbers,
 * captions and spacer. Sales sit on the left, points on the right, and a gray divider separates
 * them.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using FendaRex.Elnovia.Models;
using FendaRex.Elnovia.PageModels;
using Xamarin.Essentials;
using FendaRex.Elnovia.Helpers;
using Newtonsoft.Json;
using Acr.UserDialogs;
using Microcharts;
using Microcharts.Forms;
using SkiaSharp;
using System.Runtime.CompilerServices;


namespace FendaRex.Elnovia.Pages
{
    public partial class HubPage : ContentPage
    {
        /// <summary>
        /// Returns the ViewCell typed as object. Each call builds a new view tree, so cells never
        /// share views.
        /// </summary>
        private object LoadDataTemplate()
        {
            // The style comes from the application resource dictionary by key. The indexer throws
            // if the key is missing when this runs.
            var salesCountLabel = new Label {
                HorizontalOptions =  LayoutOptions.Center,
                HorizontalTextAlignment = TextAlignment.Center,
                VerticalOptions =  LayoutOptions.Center,
                VerticalTextAlignment = TextAlignment.Center,
                Style = (Style)Application.Current.Resources["myAwardsInfographicNumbersLabelStyle"]
            };
            // The binding path is resolved against the cell's BindingContext. If InfographicData
            // is null, the label shows no text instead of failing.
            salesCountLabel.SetBinding(Label.TextProperty, "InfographicData.NoOfSales");

            var pointsLabel = new Label {
                HorizontalOptions =  LayoutOptions.Center,
                HorizontalTextAlignment = TextAlignment.Center,
                VerticalOptions =  LayoutOptions.Center,
                VerticalTextAlignment = TextAlignment.Center,
                Style = (Style)Application.Current.Resources["myAwardsInfographicNumbersLabelStyle"]
            };
            pointsLabel.SetBinding(Label.TextProperty, "InfographicData.Points");

            // Grid children use two Add overloads. Three arguments (view, column, row) place a
            // view in one cell. Five arguments (view, left, right, top, bottom) make it span. For
            // example, 0, 3, 0, 1 covers columns 0 to 2 of row 0.
            return new ViewCell
            {
                View = new ContentView
                {
                    Padding = new Thickness(2),
                    Content = new Frame
                    {
                        HasShadow = true,
                        Content = new Grid
                        {
                            RowSpacing = 0,
                            RowDefinitions =
                    {
                        new RowDefinition { Height = GridLength.Auto },
                        new RowDefinition { Height = GridLength.Auto },
                        new RowDefinition { Height = GridLength.Auto },
                        new RowDefinition { Height = GridLength.Auto },
                        new RowDefinition { Height = GridLength.Auto },

                    },
                            ColumnDefinitions =
                    {
                        new ColumnDefinition { Width = new GridLength(1, GridUnitType.Star) },
                        new ColumnDefinition { Width = GridLength.Auto },
                        new ColumnDefinition { Width = new GridLength(1, GridUnitType.Star) }

                    },
                            Children =
                    {
                        { new Label {
                            HorizontalOptions =  LayoutOptions.Center,
                            Style = (Style)Application.Current.Resources["hubComponentTitleLabelStyle"],
                            HorizontalTextAlignment = TextAlignment.Center,
                            Text = "My Awards"
                        }, 0, 3, 0, 1 },
                        { new BoxView {
                            // This transparent spacer spans every column of row 1. Because the row
                            // is Auto-sized, it adds a 50-unit vertical gap below the title.
                            HeightRequest = 50,
                            WidthRequest = 100,
                            Color = Color.Transparent
                        }, 0, 3, 1, 2 },
                        { salesCountLabel, 0, 2 },
                        { new BoxView {
                            // This divider sits in the Auto-sized middle column. Columns 0 and 2
                            // are equal stars, so the sales and points values get equal widths on
                            // either side of it.
                            WidthRequest = 4,
                            Color = Color.LightGray
                        }, 1, 2 },
                        { pointsLabel, 2, 2 },
                        { new Label {
                            HorizontalOptions =  LayoutOptions.Center,
                            HorizontalTextAlignment = TextAlignment.Center,
                            VerticalOptions =  LayoutOptions.Center,
                            VerticalTextAlignment = TextAlignment.Center,
                            Style = (Style)Application.Current.Resources["myAwardsInfographicTextLabelStyle"],
                            Text = "Total Sales Made"
                        }, 0, 3 },
                        { new BoxView {
                            // This segment continues the divider through the caption row.
                            // RowSpacing of 0 makes it meet the segment above without a gap.
                            WidthRequest = 4,
                            Color = Color.LightGray
                        }, 1, 3 },
                        { new Label {
                            HorizontalOptions =  LayoutOptions.Center,
                            HorizontalTextAlignment = TextAlignment.Center,
                            VerticalOptions =  LayoutOptions.Center,
                            VerticalTextAlignment = TextAlignment.Center,
                            Style = (Style)Application.Current.Resources["myAwardsInfographicTextLabelStyle"],
                            Text = "Total Points Earned",
                        }, 2, 3 },
                        { new BoxView {
                            // The bottom spacer in row 4 mirrors the top one, so the numbers and
                            // captions stay vertically centered in the frame.
                            HeightRequest = 50,
                            WidthRequest = 100,
                            Color = Color.Transparent
                        }, 0, 3, 4, 5 }



                     }//Grid children
                        }
                    }//Frame content - Grid
                }
            };


        }
    }
}
