/*
 * Nests a three-member enum in the partial page class.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace FendaRex.Elnovia.Pages
{
    public partial class PointsHistoryPage : ContentPage
    {
        public enum PointsType
        {
            /// <summary>
            /// Starting at 1 leaves the default value 0 matching no member.
            /// </summary>
            EarnedPoints = 1,
            BurnedPoints = 2,
            BalancedPoints = 3
        }
    }
}
