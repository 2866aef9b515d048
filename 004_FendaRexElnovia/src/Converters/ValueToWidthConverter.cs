/*
 * Converts bound values into GridLength widths. A bool flag gives a 30-star width or zero, a bool
 * or a string gives an 80-unit fixed width or zero, and a record count gives 75 units per slot.
 * Each ConvertBack throws NotSupportedException.
 */
using System;
using System.Globalization;
using Xamarin.Forms;

namespace FendaRex.Elnovia.Converters
{
    public class ValueToWidthConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            if (object.Equals(value, null))
                return new GridLength(0);
            // Any non-null value must be a boxed bool; otherwise the cast throws
            // InvalidCastException.
            if ((bool)value)
                return new GridLength(30, GridUnitType.Star);
            else
                return new GridLength(0);
        }
    
        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException("");
        }
    }

    public class ValueToWidthConverterCC : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            if (object.Equals(value, null))
                return new GridLength(0);
            value.GetType();
            // A bool picks 80 or 0. A non-empty string counts as present and also gives 80, while
            // an empty string gives 0. Any other type gives 0.
            if (value is bool)
                if ((bool)value)
                    return new GridLength(80, GridUnitType.Absolute);
                else
                    return new GridLength(0, GridUnitType.Absolute);
            else if (value is string || (value == null))
                if (!String.IsNullOrEmpty((string)value))
                    return new GridLength(80, GridUnitType.Absolute);
                else
                    return new GridLength(0, GridUnitType.Absolute);
            else
                return new GridLength(0, GridUnitType.Absolute);
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException("");
        }
    }
    
    public class RecordCountToWidthConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            if (object.Equals(value, null))
                return new GridLength(0);
            
            // The unboxing cast needs a boxed int; a long or a string here would throw
            // InvalidCastException.
            int recCount = (int)value;
            
            // One slot is added beyond the count. For example, 3 records give (3 + 1) * 75 = 300
            // units, while zero or negative counts give zero width.
            if (recCount > 0)
                return new GridLength(((recCount + 1) * 75), GridUnitType.Absolute);
            else
                return new GridLength(0);
        }
    
        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException("");
        }
    }
}
