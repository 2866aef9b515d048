/*
 * Covers contests, the photo contest, earn history with its filter, and a banner page, each
 * reached from the menu after signing in. Earn history rows are headed by month names. The date
 * helpers turn day offsets from today into picker dates, whole-month bounds and those headings, so
 * every expected date moves with the day the tests run. The photo contest test writes two small
 * files to the temp folder and gives their paths to the image slots.
 */
using System.Globalization;
using System.Text.RegularExpressions;
using FendaRex.Elnovia.Constants;
using Xunit;

namespace FendaRex.Tests
{
    public class ChannelSmartTests : AppTest
    {
        public ChannelSmartTests(ApiServer api) : base(api) { }

        static string Day(int daysAgo) => DateTime.Today.AddDays(-daysAgo).ToString("yyyy-MM-dd");

        /// <summary>
        /// The literal 01 in the pattern forces the first day of that date's month.
        /// </summary>
        static string FirstOfMonth(int daysAgo) => DateTime.Today.AddDays(-daysAgo).ToString("yyyy-MM-01");

        /// <summary>
        /// Parses the first of the month back with the invariant culture, adds a month and steps
        /// back one day; for a date in a 30-day month this gives the 30th.
        /// </summary>
        static string LastOfMonth(int daysAgo) => DateTime.Parse(FirstOfMonth(daysAgo), CultureInfo.InvariantCulture).AddMonths(1).AddDays(-1).ToString("yyyy-MM-dd");

        /// <summary>
        /// Invariant month name and year, matching the heading Earn History gives each month row.
        /// </summary>
        static string Month(int daysAgo) => DateTime.Today.AddDays(-daysAgo).ToString("MMMM yyyy", CultureInfo.InvariantCulture);

        /// <summary>
        /// Signs in, opens Earn History and taps its search icon, then returns the filter page's
        /// screen.
        /// </summary>
        string OpenEarnHistoryFilter()
        {
            LogIn("retailer1");
            Run("menu");
            Run("tap Earn History");
            return Run("tap Search.png");
        }

        [Fact]
        public void ContestsListsTheOpenContests()
        {
            LogIn("retailer1");
            Run("menu");
            Assert.Contains("Available Contests For You", Run("tap Contests"));
            Assert.Contains("Best Workshop Photo | Contests will end by", Screen);
            Assert.Contains("[image circlProfile] (StreamImageSource)", Screen);
            Assert.Contains("Festive Display Contest | Contests will end by", Screen);
            // The profile image leads to the profile editor. After the test comes back to Contests
            // through the menu, back returns to the home page, not the editor.
            Assert.Contains("(NewEditProfilePage", Run("tap circlProfile"));
            Run("menu");
            Run("tap Contests");
            Assert.Contains("(HomePage", Run("back"));
        }

        // photos and a picked value go into the slots, are shared and submitted, and show locked on reopening
        [Fact]
        public void PhotoContestSubmitsThePhotosOfItsSlots()
        {
            // Two files of 4 and 7 bytes, whose sizes tell them apart later in the [share] lines.
            string front = Path.Combine(Path.GetTempPath(), "fendarex-contest-" + Guid.NewGuid().ToString("N") + ".jpg");
            string inside = Path.ChangeExtension(front, ".inside.jpg");
            File.WriteAllBytes(front, new byte[] { 0xFF, 0xD8, 0xFF, 0xD9 });
            File.WriteAllBytes(inside, new byte[] { 0xFF, 0xD8, 0x00, 0x00, 0x00, 0xFF, 0xD9 });
            LogIn("mechanic1");
            Run("menu");
            Run("tap Contests");
            Run("select lstPromotion Best Workshop Photo");
            Assert.Contains("(PhotoContestPage", Screen);
            Assert.Contains("You can upload 4 image(s) to this contest.", Screen);
            Assert.Contains("Front view", Screen);
            Assert.Contains("[picker drp2|City]", Screen);
            Assert.DoesNotContain("[picker drp3", Screen);
            // With no photo chosen yet, submitting reports all 4 slots still to fill.
            Assert.Contains("[alert] Alert\n    4 more image(s) to upload", Run("tap Submit Photos"));
            Run("Ok");
            Assert.Contains("[picker drp1|Category] Showroom", Run("pick drp1 Showroom"));
            Run("tap imgFirstImage");
            // Tapping an empty slot asks for a path, which the next Run answers; the slot then
            // shows that path.
            Assert.Contains("[image imgFirstImage] " + front, Run(front));
            Run("tap imgFirstImage");
            Assert.Contains("Delete this photo?", Screen);
            // Tapping a filled slot offers deletion. Yes brings the upload placeholder back and
            // removes the slot's share button.
            Assert.Contains("[image imgFirstImage] upload.png", Run("Yes"));
            Assert.DoesNotContain("imgFirstImageShare", Screen);
            Run("tap imgFirstImage");
            Run(front);
            Run("tap imgSecondImage");
            Run(inside);
            // Share prints the request's title, the file's path and its size; the second slot
            // holds the 7-byte file.
            Assert.Contains("[share] Best Workshop Photo: " + inside + " (7 bytes)", Run("tap imgSecondImageShare"));
            Assert.Contains("Your photos have been submitted.", Run("tap Submit Photos"));
            Run("Ok");
            Run("menu");
            Run("tap Contests");
            Run("select lstPromotion Best Workshop Photo");
            // Two of the four slots were submitted, so two remain. The submitted photos now show
            // as stream images, the picker is disabled and the submit button is gone.
            Assert.Contains("2 more image(s) to upload", Screen);
            Assert.Contains("[image imgFirstImage] (StreamImageSource)", Screen);
            Assert.Contains("[image imgSecondImage] (StreamImageSource)", Screen);
            Assert.Contains("[picker drp1|Category] Showroom  (options: Workshop / Showroom / Display shelf) (disabled)", Screen);
            Assert.DoesNotContain("Submit Photos", Screen);
            Assert.DoesNotContain("Delete this photo?", Run("tap imgFirstImage"));
            // The shared path is matched loosely with \S+; the 4 bytes show it holds the first
            // file.
            Assert.Matches(@"\[share\] Best Workshop Photo: \S+ \(4 bytes\)", Run("tap imgFirstImageShare"));
            File.Delete(front);
            File.Delete(inside);
        }

        [Fact]
        public void EarnHistoryListsMonthlyRowsThatExpand()
        {
            LogIn("retailer1");
            Run("menu");
            Assert.Contains("(ManyViewsPage", Run("tap Earn History"));
            // Months start collapsed. The month 150 days back shows one transaction and 500, and
            // its detail row appears only after that month is tapped.
            Assert.Contains(Month(150) + " | 1 transaction(s) | 500", Screen);
            Assert.Contains(Month(20) + " | ", Screen);
            Assert.DoesNotContain("Welcome Bonus", Screen);
            Assert.Contains("[0] Welcome Bonus | 1 | 500", Run("tap " + Month(150)));
            Assert.Contains("(HomePage", Run("back"));
        }

        // the range goes out in the culture of the user's profile (en-GB), as the server reads it
        [Fact]
        public void EarnHistoryFilterReloadsTheListForTheRange()
        {
            Assert.Contains("(EarnHistoryFilter", OpenEarnHistoryFilter());
            Run("pick pckrType Date Range");
            Run("tap Select From Date");
            // The range runs from the first to the last day of the month 95 days back, so only
            // that month's row can remain.
            Run("pick dtPickerFrom " + FirstOfMonth(95));
            Run("tap Select To Date");
            Run("pick dtPickerTo " + LastOfMonth(95));
            Run("tap Search");
            Assert.Contains("(ManyViewsPage", Screen);
            Assert.Contains(Month(95) + " | ", Screen);
            Assert.DoesNotContain(Month(150), Screen);
            // A single transaction(s) count means a single month row.
            Assert.Single(Regex.Matches(Screen, "transaction\\(s\\)"));
            // The chosen range type stays in the app settings, which Start clears for the next
            // test.
            Assert.Equal("Date Range", AppConstants.Settings.EarnRange);
        }

        // a range needs both dates, the from-date first; a range with nothing earned says so
        [Fact]
        public void EarnHistoryFilterChecksTheDateRange()
        {
            OpenEarnHistoryFilter();
            Run("pick pckrType Date Range");
            Run("tap Select From Date");
            Assert.Contains("[toast] Please pick proper date range", Run("tap Search"));
            Run("pick dtPickerFrom " + Day(21));
            Run("tap Select To Date");
            Run("pick dtPickerTo " + Day(22));
            // A range from 21 days back to 22 days back ends before it starts, and the filter page
            // stays open.
            Assert.Contains("[toast] Date range is invalid, please refine", Run("tap Search"));
            Assert.Contains("(EarnHistoryFilter", Screen);
            Run("pick dtPickerFrom " + Day(140));
            Run("pick dtPickerTo " + Day(130));
            // Nothing was earned from 140 to 130 days back, so a toast reports it and no month row
            // is shown.
            Assert.Contains("[toast] No Data Available!Refine your search from filter", Run("tap Search"));
            Assert.DoesNotContain("transaction(s)", Screen);
        }

        // the preset ranges reach the server's query; closing the popup reloads the list
        [Fact]
        public void EarnHistoryPresetRangeLimitsTheMonths()
        {
            OpenEarnHistoryFilter();
            // Last 30 days keeps the month 20 days back and drops the one 150 days back.
            Run("pick pckrType Last 30 days");
            Run("tap Search");
            Assert.Contains(Month(20) + " | ", Screen);
            Assert.DoesNotContain(Month(150), Screen);
            Run("tap Search.png");
            Run("pick pckrType All");
            // Choosing All and closing with btnX brings the older month back.
            Assert.Contains(Month(150) + " | 1 transaction(s) | 500", Run("tap btnX"));
        }

        [Fact]
        public void QuaviviaDelightShowsTheInstallBanner()
        {
            LogIn("retailer1");
            Run("menu");
            Assert.Contains("Welcome to Quavivia Delight !!", Run("tap Quavivia Delight"));
            Assert.Contains("Install and Login to Suvidha App", Screen);
            Assert.Contains("(DefaultBanner", Run("tap Exit"));
        }
    }
}
