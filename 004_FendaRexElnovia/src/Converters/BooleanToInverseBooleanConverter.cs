/*
 * Flips a bound bool one way, so a view can react when a flag is false.
 */
using System;
using Xamarin.Forms;

namespace FendaRex.Elnovia.Converters
{
    public class BooleanToInverseBooleanConverter : IValueConverter
    {
        #region IValueConverter implementation

        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            // Unboxing throws on null or on any value that is not a bool.
            return !(bool)value;
        }

        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            throw new NotSupportedException();
        }

        #endregion
    }
}
