using System;
using System.Linq;
using System.Text.RegularExpressions;

namespace FendaRex.Elnovia.Util
{
    /// <summary>
    /// Input checks and text helpers. Every IsValid check returns false for null or empty text.
    /// </summary>
    public static class StringUtil
    {
        public static bool IsValidEmailID(string text) => IsMatch(text, @"^[A-Za-z0-9._%+\-]+@[A-Za-z0-9.\-]+\.[A-Za-z]{2,}$");

        /// <summary>
        /// A 10-digit mobile number.
        /// </summary>
        public static bool IsValidMobileNumber(string text) => IsMatch(text, @"^[0-9]{10}$");

        /// <summary>
        /// At least 8 characters with 3 of upper case, lower case, digits and other characters
        /// (AppStrings.ActivateAccount.PasswordCriteria).
        /// </summary>
        public static bool IsValidPassword(string text)
        {
            if (string.IsNullOrEmpty(text) || text.Length < 8)
                return false;
            int kinds = (text.Any(char.IsUpper) ? 1 : 0) + (text.Any(char.IsLower) ? 1 : 0)
                + (text.Any(char.IsDigit) ? 1 : 0) + (text.Any(c => !char.IsLetterOrDigit(c)) ? 1 : 0);
            return kinds >= 3;
        }

        /// <summary>
        /// Five letters, four digits and a letter, e.g. ABCDE1234F.
        /// </summary>
        public static bool IsValidPANCardNumber(string text) => IsMatch(text, @"^[A-Za-z]{5}[0-9]{4}[A-Za-z]$");

        /// <summary>
        /// Twelve digits, optionally in groups of four.
        /// </summary>
        public static bool IsValidAdharNumber(string text) => IsMatch(text, @"^[0-9]{4} ?[0-9]{4} ?[0-9]{4}$");

        /// <summary>
        /// State code, two-digit RTO code, then the 11-digit year and number, e.g. MH12 20110012345.
        /// </summary>
        public static bool IsValidDrivingLicenseNumber(string text) => IsMatch(text, @"^[A-Za-z]{2}[0-9]{2}[ \-]?[0-9]{11}$");

        /// <summary>
        /// Ten letters or digits (ClaimPage asks for a 10-digit coupon code).
        /// </summary>
        public static bool IsValidCouponCode(string text) => IsMatch(text, @"^[A-Za-z0-9]{10}$");

        /// <summary>
        /// An absolute http or https address.
        /// </summary>
        public static bool IsValidURL(string text) =>
            Uri.TryCreate(text, UriKind.Absolute, out Uri uri) && (uri.Scheme == Uri.UriSchemeHttp || uri.Scheme == Uri.UriSchemeHttps);

        /// <summary>
        /// Removes the HTML tags and decodes the entities, leaving the text. Null gives an empty
        /// string.
        /// </summary>
        public static string StripHTML(string html) =>
            string.IsNullOrEmpty(html) ? string.Empty : System.Net.WebUtility.HtmlDecode(Regex.Replace(html, "<.*?>", string.Empty, RegexOptions.Singleline));

        /// <summary>
        /// The first GUID in the text (e.g. the id inside a menu url), or null when there is none.
        /// </summary>
        public static string ExtractGuid(string text)
        {
            if (string.IsNullOrEmpty(text))
                return null;
            Match match = Regex.Match(text, @"[0-9A-Fa-f]{8}-[0-9A-Fa-f]{4}-[0-9A-Fa-f]{4}-[0-9A-Fa-f]{4}-[0-9A-Fa-f]{12}");
            return match.Success ? match.Value : null;
        }

        private static bool IsMatch(string text, string pattern) => !string.IsNullOrEmpty(text) && Regex.IsMatch(text, pattern);
    }
}
