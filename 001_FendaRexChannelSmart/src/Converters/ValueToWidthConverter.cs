using System;
using System.Globalization;

using Xamarin.Forms;

namespace FendaRex.Elnovia.Converters
{
    /// <summary>
    /// Used to set a column width from a flag that says whether the column is shown.
    /// </summary>
    public class ValueToWidthConverter : IValueConverter
    {
        public Object Convert
        (Object value,
         Type targetType,
         Object parameter,
         CultureInfo culture)
        {
            //if caller didn't pass in any value to convert, return with a default width.
            if (Object.Equals(value, null))
            {
                return new GridLength(0);
            }
            // Value must be a boxed bool; any other non-null type throws InvalidCastException.
            bool val = (bool)value;
            if (val == true)
            {
                // Star width is relative: 30* only matters against other star columns in the same
                // grid.
                return new GridLength(30, GridUnitType.Star);
            }else
            {
                return new GridLength(0);
            }
        }

        public Object ConvertBack
        (Object value,
         Type targetType,
         Object parameter,
         CultureInfo culture)
        {
            throw new NotSupportedException("");
        }
    }
}
