/*
 * Routing effect resolved by the name "Xamarin.StatusBarEffect". Its colour is static and shared
 * process-wide, and stays default(Color) until SetBackgroundColor runs.
 */
using Xamarin.Forms;

namespace FendaRex.Elnovia.Effect
{
    public class StatusBarEffect : RoutingEffect
    {
        private static Color BackgroundColor;
        public StatusBarEffect() : base("Xamarin.StatusBarEffect")
        {

        }
        public static void SetBackgroundColor(Color color)
        {
            BackgroundColor = color;
        }

        public static Color GetBackgroundColor()
        {
            return BackgroundColor;
        }
    }
}
