using System;
using System.Globalization;
using Xamarin.Forms;

using FendaRex.Elnovia.Constants;

namespace FendaRex.Elnovia.Converters
{
    /// <summary>
    /// Used to determine if an item is the winner, and then
    /// return the appropriate background color for the list item.
    /// </summary>
    internal class IsWinnerToBgColorConverter : IValueConverter
    {
        public Object Convert
        (Object value,
         Type targetType,
         Object parameter,
         CultureInfo culture)
        {
            Color bgColor = AppConstants.Colors.LeagueParticipantBackgroundColor;

            bool isWinner = false;
            // Null or non-bool values fall back to the participant colour instead of throwing.
            if( value is bool )
            {
                isWinner = (bool)value;
            }

            if( isWinner )
            {
                bgColor = AppConstants.Colors.LeagueWinnerBackgroundColor;
            }

            return bgColor;
        }

        public Object ConvertBack
        (Object value,
         Type targetType,
         Object parameter,
         CultureInfo culture)
        {
            // Always returns false, whatever colour comes back from the view.
            return false;
        }
    }
}
