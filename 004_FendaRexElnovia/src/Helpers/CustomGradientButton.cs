using Xamarin.Forms;

namespace FendaRex.Elnovia.Helpers
{
    /// <summary>
    /// The app's main action button; a platform renderer may draw its gradient background.
    /// </summary>
    public class CustomGradientButton : Button
    {
    }
}
