/*
 * Checks the points summary, the statement list with its tabs, sort and filter, and the reward and
 * team earn history, by logging in and comparing the Screen text with the test user's known
 * earnings. Dates are built relative to today through Day, so the expected rows hold on any run
 * day. FirstRow reads the top list row after each action that reorders or narrows the list.
 */
using System.Text.RegularExpressions;
using Xamarin.Forms;
using Xunit;

namespace FendaRex.Tests
{
    public class PointsTests : AppTest
    {
        public PointsTests(ApiServer api) : base(api) { }

        /// <summary>
        /// Gives the date N days before today in the yyyy-MM-dd form that pick accepts; Day(10) is
        /// ten days ago.
        /// </summary>
        static string Day(int daysAgo) => DateTime.Today.AddDays(-daysAgo).ToString("yyyy-MM-dd");

        /// <summary>
        /// Captures the text after "\n  [0] ", the first list row in the dump, or an empty string
        /// when the list has no rows.
        /// </summary>
        string FirstRow() => Regex.Match(Screen, @"\n  \[0\] (.*)").Groups[1].Value;

        string OpenStatement()
        {
            LogIn("retailer1");
            Run("menu");
            return Run("tap Points Statement");
        }

        [Fact]
        public void PointsSummaryShowsTheBalanceEarnedAndRedeemed()
        {
            LogIn("retailer1");
            Run("menu");
            Assert.Contains("=== My Points === (PointsSummaryPage", Run("tap Points Summary"));
            // The balance 1300 is the 1800 earned minus the 500 redeemed.
            Assert.Contains("Available balance\n1300\nPoints earned\n1800\nPoints redeemed\n500", Screen);
            Assert.Contains("(PointsStatement", Run("tap Click here to view the detailed statement"));
        }

        [Fact]
        public void PointsStatementListsTheEarnedPoints()
        {
            OpenStatement();
            Assert.Contains("[list pointsStatementList] 9 rows", Screen);
            // The newest earning, from today, is first by default, shown as dd/MM/yyyy.
            Assert.Contains(DateTime.Today.ToString("dd/MM/yyyy") + " | Coupon RX20010 claimed | 40", FirstRow());
            Assert.Contains("| Welcome bonus on joining | 500", Screen);
            // The earned tab lists no redeemed entries.
            Assert.DoesNotContain("Redeemed:", Screen);
        }

        [Fact]
        public void RedeemedTabListsTheRedeemedPoints()
        {
            OpenStatement();
            Run("tap Redeemed");
            Assert.Contains("[list pointsStatementList] 2 rows", Screen);
            Assert.Contains("Redeemed: Fuel voucher | 200", FirstRow());
            Assert.Contains("Redeemed: Bluetooth speaker | 300", Screen);
        }

        [Fact]
        public void StatementSortsByDateDescriptionAndPoints()
        {
            OpenStatement();
            // Tapping Date puts the oldest entry first, the welcome bonus from 150 days ago.
            Run("tap Date");
            Assert.Contains("Welcome bonus on joining | 500", FirstRow());
            Run("tap Description");
            Assert.Contains("Coupon RX20001 claimed | 150", FirstRow());
            // The first Points tap sorts ascending (40 is smallest), and the second tap reverses
            // it to descending (500 largest).
            Run("tap Points");
            Assert.Contains("Coupon RX20010 claimed | 40", FirstRow());
            Run("tap Points");
            Assert.Contains("Welcome bonus on joining | 500", FirstRow());
        }

        [Fact]
        public void FilterNarrowsTheStatementAndRefusesAStartAfterTheEnd()
        {
            OpenStatement();
            Run("tap tlbrItem");
            Run("tap txtStartDate");
            Run("pick startDatePicker " + Day(10));
            Run("tap txtEndDate");
            Run("pick endDatePicker " + Day(30));
            // A start ten days ago after an end thirty days ago keeps the filter page open and
            // marks the start picker red.
            Assert.Contains("(FilterPoints", Run("tap Apply Filter"));
            Assert.Equal(Color.Red, Phone.OnMain(() => ((ContentPage)Phone.VisiblePage).FindByName<DatePicker>("startDatePicker").BackgroundColor));
            Run("pick startDatePicker " + Day(30));
            Run("pick endDatePicker " + Day(10));
            Run("pick claimStatusPicker Coupon Scheme");
            Assert.Contains("(PointsStatement", Run("tap Apply Filter"));
            // With the range from 30 to 10 days ago and only Coupon Scheme claims, two rows
            // remain.
            Assert.Contains("[list pointsStatementList] 2 rows", Screen);
            Assert.Contains("Coupon RX20008 claimed | 80", Screen);
            Assert.Contains("Coupon RX20005 claimed | 120", Screen);
        }

        [Fact]
        public void PointsHistoryShowsTodayThisWeekAndThisMonth()
        {
            // retailer1's earnings, as days ago and points
            var earned = new[] { (0, 40), (2, 60), (10, 80), (20, 400), (28, 120), (45, 250), (80, 200), (95, 150), (150, 500) };
            // Days since Monday: Monday gives 0, and Sunday (0) gives (0+6)%7 = 6.
            int sinceMonday = ((int)DateTime.Today.DayOfWeek + 6) % 7;
            // The week sums entries no older than that Monday. The month sums entries whose
            // days-ago is below today's day of the month, so on the 15th the entries at 0, 2 and
            // 10 days give 180.
            int week = earned.Where(e => e.Item1 <= sinceMonday).Sum(e => e.Item2), month = earned.Where(e => e.Item1 < DateTime.Today.Day).Sum(e => e.Item2);
            LogIn("retailer1");
            Assert.Contains("=== Reward History === (PointsHistoryPage", Run("tap EarnedPointsLayout"));
            // Today is 40, because only one entry is 0 days old.
            Assert.Contains($"Total Points | 1800 | Today | This week | This month | 40 | {week} | {month}", Screen);
        }

        [Fact]
        public void EarnHistoryGroupsTheTeamsPointsByMember()
        {
            LogIn("dist1");
            Run("tap EarnedPointsLayout");
            Assert.Contains("-- [tap] Prakash Patil | 1800 Points | Authorised Retailer", Screen);
            Assert.Contains("-- [tap] Ravi Sharma | 1520 Points | Authorised Mechanic", Screen);
            // Members are listed collapsed, and their transactions appear only after a member is
            // tapped.
            Assert.DoesNotContain("Transaction Date:", Screen);
            Run("tap Prakash Patil");
            Assert.Contains("40 | Coupon Code: RX20010 | Part No: EO-1L | Transaction Date: " + DateTime.Today.ToString("dd/MM/yyyy"), Screen);
        }

        [Fact]
        public void EarnHistoryFilterRefusesAStartAfterTheEndAndFiltersTheHistory()
        {
            LogIn("dist1");
            Run("tap EarnedPointsLayout");
            Assert.Contains("=== Filters === (PointsHistoryFilterPage", Run("tap icon_filters.png"));
            Run("pick StartDatePicker " + Day(10));
            Run("pick EndDatePicker " + Day(20));
            // A start ten days ago is after an end twenty days ago, so Update raises an alert
            // instead of returning.
            Assert.Contains("Sales 'From' date cannot be greater than sales 'To' date", Run("tap Update"));
            Run("OK");
            // Moving the start back 300 days makes the range valid.
            Run("pick StartDatePicker " + Day(300));
            Run("pick MemberRolePicker Authorised Mechanic");
            Assert.Contains("(PointsHistoryPage", Run("tap Update"));
            Assert.Contains("Points | Authorised Mechanic", Screen);
            Assert.DoesNotContain("Authorised Retailer", Screen);
            // a search field's text counts without an RPM, and the chosen sub-distributor comes back
            Run("tap icon_filters.png");
            Run("pick SubdistributorPicker Kulkarni Spares");
            Run("pick SearchByPicker First Name");
            Run("type etySearchText Ravi");
            Assert.Contains("-- [tap] Ravi Sharma |", Run("tap Update"));
            Assert.DoesNotContain("Gurpreet Singh", Screen);
            // Reopening the filter shows the sub-distributor picker kept its earlier choice.
            Assert.Contains("[picker SubdistributorPicker|Sub Distributor] Kulkarni Spares", Run("tap icon_filters.png"));
        }
    }
}
