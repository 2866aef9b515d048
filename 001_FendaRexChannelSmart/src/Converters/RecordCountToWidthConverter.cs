using System;
using System.Globalization;

using Xamarin.Forms;

namespace FendaRex.Elnovia.Converters
{
    /// <summary>
    /// Used to set a column width from a record count.
    /// </summary>
    public class RecordCountToWidthConverter : IValueConverter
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
            // Value must be a boxed int; any other type throws InvalidCastException.
            int val = (int)value;
            // Zero or negative counts collapse the column to zero width.
            if (val > 0)
            {
                // One extra slot of 75 is always added, e.g. 3 records give (3 + 1) * 75 = 300
                // units.
                return new GridLength(
                    (val + 1) * 75,
                    GridUnitType.Absolute);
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
