/*
 * Sets up the hub page. The constructor builds the XAML UI, binds a new HubPageViewModel and sets
 * the carouselPics banner carousel to auto-play and loop every 2.5 seconds. Banner images come
 * from AppSetting.PhotoBannerAdsImagesSource when it has entries, and the carousel is hidden only
 * when every entry yields an empty description string. Otherwise a fixed list of bundled files is
 * assigned and the carousel is hidden. The back button is consumed, and a static helper builds a
 * ViewCell template for contest items.
 */
using System;
using System.Collections.Generic;
using FendaRex.Elnovia.Entities;
using FendaRex.Elnovia.Enums;
using FendaRex.Elnovia.Helpers;
using FendaRex.Elnovia.ViewModels;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace FendaRex.Elnovia.Pages
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class HubPage : ContentPage
    {
        public HubPage()
        {
            // Any exception during setup, including a failed cast of a banner entry, is logged
            // through Utilities.TraceLog and the remaining steps are skipped, so the page can end
            // up only partly configured.
            try
            {
                // InitializeComponent has to run first because it creates carouselPics, which
                // every step below uses.
                InitializeComponent();

                this.BindingContext = new HubPageViewModel();

                #region Dashboard banner pics
                // These timing and looping settings are applied before the branch, so they hold
                // whichever image source is chosen.
                this.carouselPics.TransitionInterval = TimeSpan.FromSeconds(2.5);
                this.carouselPics.AutoPlay = true;
                this.carouselPics.Loop = true;

                // A null collection and an empty one both take the fallback branch.
                if (AppSetting.PhotoBannerAdsImagesSource != null && AppSetting.PhotoBannerAdsImagesSource.Count > 0)
                {
                    carouselPics.IsSwipeEnabled = true;
                    carouselPics.PageIndicatorTintColor = Xamarin.Forms.Color.White;
                    carouselPics.CurrentPageIndicatorTintColor = Xamarin.Forms.Color.Red;
                    carouselPics.IndicatorStyle = IndicatorStyle.Dot;
                    carouselPics.IndicatorsShape = IndicatorShape.Square;
                    carouselPics.ItemsSource = AppSetting.PhotoBannerAdsImagesSource;

                    #region Check for invalid / empty urls and then hide control
                    // This counts the entries whose description string is null or empty. With
                    // three sources where two are empty, emptyUrls ends at 2, which differs from
                    // Count 3, so the carousel stays visible. Only when all three are empty does
                    // it hide.
                    var emptyUrls = 0;
                    for (int indx = 0; indx < AppSetting.PhotoBannerAdsImagesSource.Count; indx++)
                    {
                        // Each entry is cast to ImageSource, so an entry of another type throws
                        // InvalidCastException, which the outer catch handles.
                        var bannerURI = ((ImageSource)(AppSetting.PhotoBannerAdsImagesSource[indx])).GetDescription().ToString();
                        if (string.IsNullOrEmpty(bannerURI))
                        {
                            emptyUrls = emptyUrls + 1;
                        }
                    }
                    if (emptyUrls == AppSetting.PhotoBannerAdsImagesSource.Count)
                    {
                        carouselPics.IsVisible = false;
                    }
                    else
                    {
                        carouselPics.IsVisible = true;
                    }
                    #endregion
                }
                else
                {
                    // Swiping is turned off for the bundled images.
                    carouselPics.IsSwipeEnabled = false;
                    carouselPics.ItemsSource = new List<ImageSource>
                {
                    ImageSource.FromFile("5139.jpg"),
                    ImageSource.FromFile("5140.jpg"),
                    ImageSource.FromFile("5141.jpg"),
                    ImageSource.FromFile("5142.jpg"),
                    ImageSource.FromFile("5143.jpg"),
                    ImageSource.FromFile("5144.jpg"),
                    ImageSource.FromFile("5145.jpg"),
                    ImageSource.FromFile("5146.jpg"),
                    ImageSource.FromFile("5147.jpg"),
                    ImageSource.FromFile("5148.jpg"),
                    ImageSource.FromFile("5151.jpg"),
                    ImageSource.FromFile("5152.jpg"),
                    ImageSource.FromFile("5153.jpg"),
                    ImageSource.FromFile("5154.jpg"),
                    ImageSource.FromFile("5155.jpg"),
                    ImageSource.FromFile("5156.jpg"),
                    ImageSource.FromFile("5157.jpg"),
                    ImageSource.FromFile("5158.jpg"),
                    ImageSource.FromFile("55161.jpg"),
                    ImageSource.FromFile("5162.jpg"),
                    ImageSource.FromFile("5163.jpg"),
                    ImageSource.FromFile("5164.jpg"),
                    ImageSource.FromFile("5165.jpg"),
                    ImageSource.FromFile("5166.jpg"),
                    ImageSource.FromFile("5167.jpg"),
                    ImageSource.FromFile("5168.jpg"),
                    ImageSource.FromFile("5169.jpg"),
                    ImageSource.FromFile("5170.jpg")
                };
                    #region Check for invalid / empty urls and then hide control
                    // The carousel is hidden whatever the bundled list holds, so those images are
                    // assigned but not displayed.
                    carouselPics.IsVisible = false;
                    #endregion
                }
                #endregion
            }
            catch (Exception ex)
            {
                Utilities.TraceLog("HubPage, Error: " + ex.Message);
            }
        }

        /// <summary>
        /// Returning true tells Xamarin.Forms the back press has been handled, so the page is not
        /// popped off the navigation stack.
        /// </summary>
        protected override bool OnBackButtonPressed()
        {
            try
            {
                return true;
            }
            catch (Exception ex)
            {
                Utilities.TraceLog("HubPage, Error: " + ex.Message);
            }
            return base.OnBackButtonPressed();
        }

        #region Contest item template
        /// <summary>
        /// Returns a DataTemplate whose factory runs once per cell, so each row gets its own new
        /// controls. The labels have fixed text and no bindings, so every cell shows the same
        /// content whatever item it represents.
        /// </summary>
        private static DataTemplate CreateContestItemTemplate()
        {
            return new DataTemplate(() =>
            {
                var contestImage = new Image
                {
                    Source = ImageSource.FromFile(""),
                    HorizontalOptions = LayoutOptions.FillAndExpand,
                    Margin = new Thickness(0),
                    VerticalOptions = LayoutOptions.Start
                };

                var lblContestHeader = new Label
                {
                    StyleId = "lblContestHeader",
                    Text = "About the Contest",
                    FontSize = 12,
                    TextColor = Color.Gray
                };

                var lblContestContent = new Label
                {
                    StyleId = "lblContestContent",
                    Text = "Lorem Ipsum is simply dummy text of the printing and typesetting industry. Lorem Ipsum ... The first line of Lorem Ipsum, \"Lorem ipsum dolor sit amet..\", comes",
                    FontSize = 7,
                    TextColor = Color.Gray
                };

                // The children are added in the order image, header, content, and the FlexLayout
                // arranges them in that order.
                var contestLayout = new FlexLayout();
                contestLayout.Children.Add(contestImage);
                contestLayout.Children.Add(lblContestHeader);
                contestLayout.Children.Add(lblContestContent);

                // The layout is wrapped in a shadowed Frame, and then in a ContentView with 2-unit
                // padding that spaces neighbouring cells apart.
                var contestFrame = new Frame
                {
                    HasShadow = true,
                    Content = contestLayout
                };

                var contestContainer = new ContentView
                {
                    Padding = new Thickness(2),
                    Content = contestFrame
                };

                return new ViewCell
                {
                    View = contestContainer
                };
            });
        }
        #endregion
    }
}
