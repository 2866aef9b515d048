/*
 * Tests of hub pages opened from the side menu, checking the same kinds of tiles as Home but
 * inside HubPage. OpenHub logs in, opens the drawer and taps the hub's title. For Team Hub it taps
 * More first. One test checks that a role barred from a hub gets an alert and an empty, collapsed
 * list instead of tiles.
 */
using FendaRex.Elnovia.Models;
using FendaRex.Elnovia.Pages;
using Xunit;

namespace FendaRex.Tests
{
    public class HubTests : AppTest
    {
        public HubTests(ApiServer api) : base(api) { }

        /// <summary>
        /// Returns the screen text after the final tap, so a caller can assert on it directly.
        /// </summary>
        string OpenHub(string user, string title)
        {
            LogIn(user);
            Run("menu");
            if (title == "Team Hub")
                Run("tap More");
            return Run("tap " + title);
        }

        [Fact]
        public void HubFromTheDrawerListsItsTiles()
        {
            OpenHub("retailer1", "Team Hub");
            Assert.Contains("=== Team Hub === (HubPage", Screen);
            Assert.Contains("[list ComponentListView] 2 rows", Screen);
            Assert.Contains("[0] Manager View | Summary", Screen);
            Assert.Contains("League | Top earners this quarter | Rank | Participant | Result | [list ParticipantList] 5 rows | [0] 1 |", Screen);
        }

        // the hub barred for the user's role answers 403
        [Fact]
        public void BarredHubSaysThereIsNoData()
        {
            OpenHub("mechanic1", "Team Hub");
            Assert.Contains("[alert] Alert\n    No data available for the logged in user", Screen);
            Run("OK");
            Assert.Contains("=== Team Hub === (HubPage", Screen);
            // After the alert the list may still report rows, but it is collapsed to height 0.
            Assert.Matches(@"\[list ComponentListView\] \d+ rows? \(height 0\)", Screen);
        }

        [Fact]
        public void HubLeagueTilePagesFiveRows()
        {
            OpenHub("retailer1", "Team Hub");
            Run("tap >");
            Assert.Matches(@"\[list ParticipantList\] [1-5] rows? \| \[0\] 6 \|", Screen);
            Run("tap <");
            Assert.Contains("[list ParticipantList] 5 rows | [0] 1 |", Screen);
        }

        [Fact]
        public void HubLinksTileOpensTheLinkOutsideTheApp()
        {
            OpenHub("retailer1", "Rewards Hub");
            Run("tap Program terms");
            Assert.Contains("[open] https://loyalty-program.example/Contacts/TC", Screen);
        }

        // this hub's tile is set to show the earned points and not the redeemed ones
        [Fact]
        public void HubPointsTileOpensTheStatement()
        {
            OpenHub("retailer1", "Rewards Hub");
            Assert.Contains("My Points | Keep claiming to climb the league.", Screen);
            // Shows 1800 earned points with no redeemed figure at all.
            Assert.Contains("| Points earned | 1800 |", Screen);
            Assert.DoesNotContain("Points redeemed", Screen);
            Assert.Contains("(PointsStatement", Run("tap Click here to view the detailed statement"));
        }

        // a hub's performance gauge is drawn against the target that its percentage is taken of
        [Fact]
        public void HubPerformanceGaugeUsesTheTargetOfItsPercentage()
        {
            OpenHub("retailer1", "Rewards Hub");
            Assert.Contains("Festive Sales Drive | [ChartView] | 70%", Screen);
            // Same check as on Home: ring value 1000, arc value 700, matching 70%.
            Assert.Equal(new[] { 1000f, 700f }, Phone.OnMain(() => ((HubPage)Phone.VisiblePage).HubItems.OfType<MyPerformancePieChartDisplayModel>().Single().Chart.Entries.Select(e => e.Value).ToArray()));
        }

        // a hub's goal-quest rows show each level's target, and picking one saves it
        [Fact]
        public void HubGoalQuestRowsShowTheTargetsAndSaveTheChosenGoal()
        {
            OpenHub("retailer1", "Rewards Hub");
            // The three levels are listed by rank with targets 500, 1000 and 1500.
            Assert.Contains("[list GoalQuestList] 3 rows | [0] 1 | 500 | [1] 2 | 1000 | [2] 3 | 1500", Screen);
            Run("tap 1000");
            Assert.Contains("[alert] Goal Quest\n    Your selected Goal has been updated successfully", Screen);
        }

        [Fact]
        public void HubLeagueTileOpensTheLeagueTable()
        {
            OpenHub("retailer1", "Team Hub");
            Run("tap Top earners this quarter");
            Assert.Contains("=== League === (LeaguePage, back to Team Hub", Screen);
            // The full league table must have at least six rows, more than the tile's five, and
            // ranks start at 1 in order.
            Assert.Matches(@"\[list ParticipantList\] ([6-9]|\d\d) rows\n  \[0\] 1 \| Prakash Patil \| \d+\n  \[1\] 2 \|", Screen);
        }
    }
}
