using Xamarin.Forms;

namespace FendaRex.Elnovia.Effects
{
    /// <summary>
    /// Resolved by name to a platform effect that shows a label as a link.
    /// </summary>
    public class HyperLinkLabelEffect : RoutingEffect
    {
        public HyperLinkLabelEffect() : base("Xamarin.HyperLinkLabelEffect")
        {
        }
    }
}
