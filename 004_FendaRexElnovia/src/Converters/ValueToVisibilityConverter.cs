using System;
using Xamarin.Forms;

namespace FendaRex.Elnovia.Converters
{
    /// <summary>
    /// Maps any value to visibility: null hides, a bool passes through, and any other non-null
    /// value shows. For a GridLength target it gives a row height instead (ValueToVisibilityConverter.GridLength.cs).
    /// </summary>
    public partial class ValueToVisibilityConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            if (targetType == typeof(GridLength))
                return ConvertToGridLength(value, targetType, parameter, culture);
            if (value == null)
            {
                return false;
            }
            else if (value is bool)
            {
                bool flag = (bool)value;
                if (flag)
                {
                    return true;
                }
                else
                {
                    return false;
                }
            }
            else
            {
                // Any non-null non-bool counts as present, so zero or an empty string still shows.
                return true;
            }
        }

        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }
}
