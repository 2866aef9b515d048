using Xamarin.Forms;

namespace FendaRex.Elnovia
{
    /// <summary>
    /// Picker with an image (the drop-down arrow) for the platform renderer to draw.
    /// </summary>
    public class CustomPicker : Picker
    {
        public static readonly BindableProperty ImageProperty =
            BindableProperty.Create("Image", typeof(string), typeof(CustomPicker), string.Empty);
    }
}
