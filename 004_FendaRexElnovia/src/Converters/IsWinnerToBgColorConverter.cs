/*
 * Maps a boolean winner flag to one of two background colours from AppConstants.Colors: the winner
 * colour for true and the participant colour for anything else.
 */
using System;
using System.Globalization;
using FendaRex.Elnovia.Constants;
using Xamarin.Forms;

namespace FendaRex.Elnovia.Converters
{
    class IsWinnerToBgColorConverter : IValueConverter
    {
        #region IValueConverter implementation

        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            Color result = AppConstants.Colors.LeagueParticipantBackgroundColor;
            // Null or non-bool input leaves this false, so the result falls back to the
            // participant colour.
            bool isWinner = false;
            if (value is bool)
            {
                isWinner = (bool)value;
            }

            if (isWinner)
            {
                result = AppConstants.Colors.LeagueWinnerBackgroundColor;
            }
            
            return result;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // Colours are never mapped back to a flag; any input yields false.
            return false;
        }

        #endregion
    }
}
