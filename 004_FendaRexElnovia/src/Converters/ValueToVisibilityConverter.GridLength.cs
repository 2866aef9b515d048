/*
 * Adds the GridLength branch of ValueToVisibilityConverter, which turns a bound value into a
 * GridLength that is either 70 or zero.
 */
using System;
using System.Globalization;
using Xamarin.Forms;

namespace FendaRex.Elnovia.Converters
{
    /// <summary>
    /// The GridLength target: row heights.
    /// </summary>
    public partial class ValueToVisibilityConverter
    {
        object ConvertToGridLength(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // The value is turned into a string first, so every input reaches the string checks.
            // For example, true becomes "True" and gives 70 with Auto, and false becomes "False"
            // and gives zero. Null becomes an empty string and gives zero, as "-1" does.
            value = System.Convert.ToString(value);
            if (object.Equals(value, null))
                return new GridLength(0);
            value.GetType();
            if (value is bool)
                if ((bool)value)
                    return new GridLength(70, GridUnitType.Absolute);
                else
                    return new GridLength(0);
            else if (value is string || (value == null))
                if ((string)value == "False")
                    return new GridLength(0);
                else if (!string.IsNullOrEmpty((string)value) && (string)value != "-1")
                    return new GridLength(70, GridUnitType.Auto);
                else
                    return new GridLength(0);
            else
                return new GridLength(0);
        }
    }
}
