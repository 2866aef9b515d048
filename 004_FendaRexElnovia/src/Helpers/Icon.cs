using Xamarin.Forms;

namespace FendaRex.Elnovia.Helpers
{
    /// <summary>
    /// A framed icon named by the resource id of an embedded SVG image, for a platform renderer
    /// to draw; the frame keeps its border and gestures without one.
    /// </summary>
    public class Icon : Frame
    {
        public static readonly BindableProperty ResourceIdProperty =
            BindableProperty.Create(nameof(ResourceId), typeof(string), typeof(Icon), null);

        public string ResourceId
        {
            get { return (string)GetValue(ResourceIdProperty); }
            set { SetValue(ResourceIdProperty, value); }
        }
    }
}
