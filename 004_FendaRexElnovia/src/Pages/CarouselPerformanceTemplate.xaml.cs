using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace FendaRex.Elnovia.Pages
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class CarouselPerformanceTemplate : ContentPage
    {
        /// <summary>
        /// Hosts the PerformanceTemplate data template in its page resources; the page is
        /// constructed only so that template can be looked up.
        /// </summary>
        public CarouselPerformanceTemplate()
        {
            InitializeComponent();
        }
    }
}
