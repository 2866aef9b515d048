/*
 * Builds a list cell in code from three labels stacked vertically inside a padded horizontal
 * StackLayout, then sets that as the cell's View. The first and third labels bind their text to
 * the item's SalesAttributes.AttributeName. Their literal texts show only until the binding
 * supplies a value. The middle label is a fixed colon.
 */
using Xamarin.Forms;

namespace FendaRex.Elnovia.Pages
{
    public class CustomCell : ViewCell
    {
        public CustomCell()
        {
            Label topLeft = new Label
            {
                Text = "Label 1",
                FontSize = Device.GetNamedSize(NamedSize.Medium, typeof(Label)),
                FontAttributes = FontAttributes.Bold
            };
            // The dotted path is resolved against the cell's BindingContext, one property at a
            // time.
            topLeft.SetBinding(Label.TextProperty, "SalesAttributes.AttributeName");
            Label colon = new Label
            {
                Text = ":",
                FontSize = Device.GetNamedSize(NamedSize.Medium, typeof(Label))
            };

            Label Value = new Label
            {
                Text = "Value",
                FontSize = Device.GetNamedSize(NamedSize.Medium, typeof(Label))
            };
            Value.SetBinding(Label.TextProperty, "SalesAttributes.AttributeName");

            var mainStackLayout = new StackLayout
            {
                Orientation = StackOrientation.Horizontal,
                HorizontalOptions = LayoutOptions.StartAndExpand,
                Padding = new Thickness(15, 5, 5, 15),

                Children =
             {
                 new StackLayout
                 {
                     Orientation = StackOrientation.Vertical,
                     Children =
                     {
                         topLeft, colon,Value
                     }
                 }
             }
            };
            this.View = mainStackLayout;
        }
    }
}
