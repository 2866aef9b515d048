/*
 * Shows a detail page whose title is picked each time it appears from the integer PageType, which
 * the caller sets before showing the page. On appearing it also attaches a StatusBarEffect with a
 * black background.
 */
using FendaRex.Elnovia.Effect;
using ImageCircle.Forms.Plugin.Abstractions;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace FendaRex.Elnovia.Pages
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class DetailsPage : ContentPage
    {
        public DetailsPage()
        {
            InitializeComponent();
            CircleImage logo = new CircleImage
            {
                HeightRequest = 100,
                WidthRequest = 100,
                Source = "biwlogo.png",
                Aspect = Aspect.AspectFit
            };
        }
        /// <summary>
        /// Compared with PageTypes values cast to int. The default 0, or any number outside 1 to 6,
        /// matches no branch and leaves Title unchanged.
        /// </summary>
        public int PageType;
        /// <summary>
        /// Numbering starts at 1, so Parts is 2, Career 3, Shop 4, Training 5 and Technology 6.
        /// </summary>
        public enum PageTypes { News = 1, Parts, Career, Shop, Training, Technology };
        protected override void OnAppearing()
        {
            base.OnAppearing();
            // The color is set before the effect is added to this page's Effects.
            StatusBarEffect.SetBackgroundColor(Color.FromHex("#000000"));
            Effects.Add(new StatusBarEffect());

            // For example, PageType 6 skips the News, Parts and earlier checks and sets Title to
            // "Technology".
            if (PageType == (int)PageTypes.News)
            {
                Title = "News";
            }
            else if (PageType == (int)PageTypes.Parts)
            {
                Title = "Parts";
            }
            else if (PageType == (int)PageTypes.Technology)
            {
                Title = "Technology";
            }

            else if (PageType == (int)PageTypes.Career)
            {
                Title = "Career";
            }
            else if (PageType == (int)PageTypes.Shop)
            {
                Title = "Shop";
            }
            else if (PageType == (int)PageTypes.Training)
            {
                Title = "Training";
            }
        }
    }
}
