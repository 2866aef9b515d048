using System;
using System.Globalization;
using Xamarin.Forms;

namespace FendaRex.Elnovia.Converters
{
    /// <summary>
    /// Added for MyAwardsPage.xaml, which names this converter (no class of that name was in the
    /// repository). An absolute address gives an image source; anything else gives none.
    /// </summary>
    public class UriToSourceConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return value is string text && Uri.TryCreate(text, UriKind.Absolute, out Uri uri) ? ImageSource.FromUri(uri) : null;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException("");
        }
    }
}
