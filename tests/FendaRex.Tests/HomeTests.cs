/*
 * End-to-end tests of the Home page. Each test logs in as a seeded user through AppTest, drives
 * the app with text commands passed to Run, and asserts on Screen, a text rendering of the visible
 * page. Number pulls integers out of that rendering so that tests can relate figures to one
 * another instead of hard-coding them. Some tests also read the live page through Phone.OnMain to
 * check chart values, or post to the API server directly to change data behind the app. Others
 * dispose the Phone and log in again to check that a change outlived the session.
 */
using System.Text.RegularExpressions;
using FendaRex.Elnovia.Models;
using FendaRex.Elnovia.Pages;
using Xunit;

namespace FendaRex.Tests
{
    public class HomeTests : AppTest
    {
        /// <summary>
        /// Passes the ApiServer to AppTest, whose Api member supplies the server root that the SMS
        /// test posts to.
        /// </summary>
        public HomeTests(ApiServer api) : base(api) { }

        /// <summary>
        /// Takes the first match of the pattern in Screen and parses capture group 1. For example,
        /// the pattern with the escaped pipe, run against the text "Earned Points | 1800", yields
        /// 1800. If nothing matches, the group value is empty and int.Parse throws, which fails the
        /// test.
        /// </summary>
        int Number(string pattern) => int.Parse(Regex.Match(Screen, pattern).Groups[1].Value);

        [Fact]
        public void HomeShowsTheNameProfileCompletenessAndPoints()
        {
            LogIn("retailer1");
            // The name, completeness label, percentage and progress bar must appear in this order
            // on one rendered line.
            Assert.Contains("| Prakash Patil | Profile Completeness | 95% | [progress ProfileCompletenessProgress] 95%", Screen);
            // Earned points share a line with their label, but redeemed and balance points sit on
            // the line after theirs, hence the newline in those patterns.
            int earned = Number(@"Earned Points \| (\d+)"), redeemed = Number(@"Redeemed Points\n(\d+)"), balance = Number(@"Balance Points\n(\d+)");
            Assert.True(earned > 0 && redeemed > 0);
            // Balance must be earned minus redeemed; for example, 1800 earned with 300 redeemed
            // must show 1500.
            Assert.Equal(earned - redeemed, balance);
            // The points tile repeats the same three header figures.
            Assert.Contains($"Available balance | {balance} | Points earned | {earned} | Points redeemed | {redeemed}", Screen);
        }

        // roles other than retailer and mechanic get no picture point, no progress bar and only the team's earned points
        [Fact]
        public void OtherRolesSeeTheirTeamsEarnedPointsAndNoPicturePoint()
        {
            LogIn("msr1");
            Assert.Contains("| Manoj Rao | Profile Completeness | 90% | Stock Price", Screen);
            Assert.DoesNotContain("ProfileCompletenessProgress", Screen);
            // The header's earned figure must be strictly larger than the points tile's own earned
            // figure, while redeemed and balance in the header read zero.
            Assert.True(Number(@"Earned Points \| (\d+)") > Number(@"Points earned \| (\d+)"));
            Assert.Contains("Redeemed Points\n0\nBalance Points\n0\n", Screen);
        }

        [Fact]
        public void HomeListsTheHubTiles()
        {
            LogIn("retailer1");
            // The list holds ten tiles, and each assertion below checks one tile's rendered text.
            Assert.Contains("[list ComponentListView] 10 rows", Screen);
            Assert.Contains("[0] My Points | Keep claiming to climb the league.", Screen);
            Assert.Contains("[web CMSWebView]", Screen);
            Assert.Contains("Message Page | [list] 3 rows", Screen);
            Assert.Contains("Double points on engine oil this month", Screen);
            Assert.Contains("League | Top earners this quarter | Rank | Participant | Result | [list ParticipantList] 5 rows | [0] 1 | Prakash Patil", Screen);
            Assert.Contains("Festive Sales Drive | [ChartView] | 70%", Screen);
            // the gauge's ring is the target that the percentage is taken of, and the arc what was achieved
            Assert.Equal(new[] { 1000f, 700f }, Phone.OnMain(() => ((HomePage)Phone.VisiblePage).HubItems.OfType<MyPerformancePieChartDisplayModel>().Single().Chart.Entries.Select(e => e.Value).ToArray()));
            Assert.Contains("Goal Quest | [list] 3 rows | [0] 1 | 500", Screen);
            // The number of award rows may be anywhere from one to five, so only the range is
            // checked.
            Assert.Matches(@"My Awards \|.*\[list MyAwardsSalesList\] [1-5] rows? \| \[0\]", Screen);
            Assert.Contains("Claim Form | Date | Product | Quantity | [list SalesList] 5 rows", Screen);
            Assert.Contains("Links | [list] 2 rows | [0] Program terms | [1] Frequently asked questions", Screen);
        }

        // a coupon texted in from the member's phone shows up on Refresh
        [Fact]
        public async Task RefreshShowsPointsEarnedMeanwhile()
        {
            LogIn("mechanic1");
            int earned = Number(@"Earned Points \| (\d+)");
            // Posts the SMS webhook form straight to the server, outside the app, so that the page
            // on screen is out of date until it is refreshed.
            using (var http = new HttpClient())
                (await http.PostAsync(Api.Root + "/v1.0/IncommingSms/ReceiveSmsApi", new FormUrlEncodedContent(new Dictionary<string, string>
                {
                    ["from"] = "919876543202",
                    ["message"] = "RX10000003",
                }))).EnsureSuccessStatusCode();
            Run("tap Refresh");
            // The texted coupon is expected to add exactly 100 points, both in the header and on
            // the tile.
            Assert.Equal(earned + 100, Number(@"Earned Points \| (\d+)"));
            Assert.Contains($"Points earned | {earned + 100}", Screen);
        }

        [Fact]
        public void LeagueTilePagesFiveRows()
        {
            LogIn("retailer1");
            Assert.Contains("[list ParticipantList] 5 rows | [0] 1 |", Screen);
            Run("tap >");
            // The second page starts at rank 6 and may be short, with one to five rows, and it
            // offers a back arrow.
            Assert.Matches(@"\[list ParticipantList\] [1-5] rows? \| \[0\] 6 \|", Screen);
            Assert.Contains("| [tap] <", Screen);
            Run("tap <");
            Assert.Contains("[list ParticipantList] 5 rows | [0] 1 |", Screen);
        }

        [Fact]
        public void SelectingAGoalQuestRewardSavesIt()
        {
            LogIn("retailer2");
            // Picks the goal level whose target is 1000.
            Run("tap 1000");
            Assert.Contains("[alert] Goal Quest\n    Your selected Goal has been updated successfully", Screen);
            Run("Ok");
            // Ends this session so that a second user can log in and see the saved choice from the
            // team side.
            Phone.Dispose();
            LogIn("msr1");
            Assert.Contains("Imran Khan | 1000 |", Screen);
        }

        [Fact]
        public void ArticleTileOpensTheArticle()
        {
            LogIn("retailer1");
            Run("tap New tyre range launched");
            Assert.Contains("=== New tyre range launched === (MessagePage, back to Home", Screen);
            Assert.Contains("[web ArticleWebView]", Screen);
        }

        [Fact]
        public void MyAwardsTileOpensMyAwards()
        {
            // LogIn returns the screen text, so the empty-sales message is checked as it stands
            // right after login.
            Assert.DoesNotContain("No sales records returned", LogIn("retailer1"));
            Run("tap My Awards");
            Assert.Contains("=== My Awards === (MyAwardsPage, back to Home", Screen);
        }

        [Fact]
        public void LinksTileOpensTheLinkOutsideTheApp()
        {
            LogIn("retailer1");
            Run("tap Frequently asked questions");
            Assert.Contains("[open] https://loyalty-program.example/Contacts/FAQ", Screen);
            // A link opened outside the app leaves the app on HomePage.
            Assert.Contains("(HomePage", Screen);
        }

        [Fact]
        public void PointsTileOpensTheStatement()
        {
            LogIn("retailer1");
            Run("tap Click here to view the detailed statement");
            Assert.Contains("(PointsStatement", Screen);
            // The statement must have at least one row; the pattern rejects a count of zero.
            Assert.Matches(@"\[list pointsStatementList\] [1-9]\d* rows", Screen);
        }

        [Fact]
        public void ClaimFormTileOpensTheClaimForm()
        {
            LogIn("retailer1");
            Run("tap Claim Form");
            Assert.Contains("=== Claim Form === (ClaimFormPage", Screen);
            Assert.Contains("Engine Oil 4L | 10 | Unclaimed | [button] Claim", Screen);
        }

        [Fact]
        public void EarnedPointsOpenThePointsHistory()
        {
            LogIn("retailer1");
            int earned = Number(@"Earned Points \| (\d+)");
            Run("tap EarnedPointsLayout");
            Assert.Contains("(PointsHistoryPage, back to Home", Screen);
            // The history's total must equal the earned figure read from Home before the tap.
            Assert.Contains("Total Points | " + earned, Screen);
        }

        [Fact]
        public void ClaimButtonOpensTheCouponEntry()
        {
            LogIn("retailer1");
            Run("tap ClaimButton");
            Assert.Contains("=== Claim === (ClaimPage, back to Home", Screen);
            Assert.Contains("[entry CouponEntry|Enter a 10 Digit Coupon Code]", Screen);
        }

        [Fact]
        public void ViewAllLabelsOpenTheirDetailsPages()
        {
            LogIn("retailer1");
            foreach (string section in new[] { "News", "Parts", "Career", "Shop", "Training", "Technology" })
            {
                // Each label opens a DetailsPage titled with its section, and back returns to Home
                // before the next label is tapped.
                Run("tap " + section);
                Assert.Contains($"=== {section} === (DetailsPage, back to Home", Screen);
                Run("back");
            }
        }

        [Fact]
        public void ProfileCardOpensTheProfile()
        {
            LogIn("retailer1");
            Run("tap ProfileDetailsGrid");
            Assert.Contains("=== Edit Profile === (NewEditProfilePage, back to Home", Screen);
            Assert.Contains("[entry FirstNameEntry] Prakash", Screen);
        }

        [Fact]
        public void TermsOfUseMustBeAcceptedAfterLogin()
        {
            LogIn("mechanic2");
            Assert.Contains("=== Terms of Use === (TermsofUserPop, popup over", Screen);
            // Back must not dismiss the popup; it stays until the terms are accepted.
            Assert.Contains("(TermsofUserPop", Run("back"));
            Run("tap btnAccept");
            Assert.Contains("TnC accepted", Screen);
            Assert.Contains("=== Home === (HomePage", Screen);
            Phone.Dispose();
            // A fresh login after acceptance goes straight to Home, so the acceptance is stored
            // beyond the session.
            LogIn("mechanic2");
            Assert.Contains("=== Home === (HomePage", Screen);
            Assert.DoesNotContain("TermsofUserPop", Screen);
        }
    }
}
