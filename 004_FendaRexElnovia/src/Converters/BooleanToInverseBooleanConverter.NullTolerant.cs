/*
 * Negates a bound boolean for Xamarin.Forms bindings. Anything that is not a bool, null included,
 * counts as false and so yields true.
 */
using System;
using System.Globalization;
using Xamarin.Forms;

namespace FendaRex.Elnovia.Converters
{
    public class BooleanToInverseBooleanConverter : IValueConverter
    {
        #region IValueConverter implementation

        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            var result = false;
            if (value is bool)
            {
                result = (bool)value;
            }
            return !result;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // Negating twice gives back the original value, so two-way bindings can reuse Convert
            // here.
            return Convert(value, targetType, parameter, culture);
        }

        #endregion
    }
}
