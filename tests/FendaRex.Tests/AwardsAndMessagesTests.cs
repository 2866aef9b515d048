/*
 * Checks the awards, goal quest, news and content pages as a signed-in user reaches them from the
 * menu, against the loyalty server started for the class. OpenFromMenu signs in and taps a menu
 * entry. List rows are checked through their rendered text, and article HTML is read straight from
 * the page's WebView by Html.
 */
using Xamarin.Forms;
using Xunit;

namespace FendaRex.Tests
{
    public class AwardsAndMessagesTests : AppTest
    {
        public AwardsAndMessagesTests(ApiServer api) : base(api) { }

        /// <summary>
        /// Gives the date daysAgo days before today in yyyy-MM-dd, the form the pick command takes
        /// for date pickers; Day(25) is 25 days back.
        /// </summary>
        static string Day(int daysAgo) => DateTime.Today.AddDays(-daysAgo).ToString("yyyy-MM-dd");

        /// <summary>
        /// Runs on the phone's main thread through OnMain and gives null when the WebView's source
        /// is not an HtmlWebViewSource.
        /// </summary>
        string Html() =>
            Phone.OnMain(() => (((ContentPage)Phone.VisiblePage).FindByName<WebView>("ArticleWebView").Source as HtmlWebViewSource)?.Html);

        /// <summary>
        /// Signs in with LogIn's default password, opens the menu and taps the entry named by
        /// title.
        /// </summary>
        void OpenFromMenu(string user, string title)
        {
            LogIn(user);
            Run("menu");
            Run("tap " + title);
        }

        // the list rows come from the server's awards, each showing its sale
        [Fact]
        public void MyAwardsListsTheClaimedSales()
        {
            OpenFromMenu("retailer1", "My Awards");
            Assert.Contains("=== My Awards === (MyAwardsPage", Screen);
            // The row prints its dates in the "d" pattern of the current culture, so the expected
            // text is formatted the same way. The first row's first and last sales are both 20
            // days back.
            string date = DateTime.Today.AddDays(-20).ToString("d");
            Assert.Contains("[list SalesListView] 3 rows\n  [0] Air Filter sale to Highway Service | No. of Sales: | 20 | Total Sales Value (Coins): | 5400"
                + " | My Sales Value (Coins): | 80 | Last Sale Date: | " + date + " | First Sale Date: | " + date + " | Doer Type:", Screen);
        }

        [Fact]
        public void MyAwardsSaysWhenThereAreNone()
        {
            OpenFromMenu("dist1", "My Awards");
            Assert.Contains("No sales matched your current filters.", Screen);
            // With no awards, the empty-state text takes the list's place and the list is not
            // drawn at all.
            Assert.DoesNotContain("SalesListView", Screen);
        }

        // narrowed by both dates, then both date filters removed
        [Fact]
        public void MyAwardsFilterNarrowsTheList()
        {
            OpenFromMenu("retailer1", "My Awards");
            Assert.Contains("=== Filters === (MyAwardsFilterPage", Run("tap icon_filters.png"));
            // Sale and claim start dates both 25 days back leave one of the three rows. Tapping
            // both NotNeeded toggles drops those filters, and all three rows return.
            Run("pick saleStartDatePicker " + Day(25));
            Run("pick claimStartDatePicker " + Day(25));
            Assert.Contains("[list SalesListView] 1 row\n", Run("tap Update"));
            Run("tap icon_filters.png");
            Run("tap dtSaleNotNeeded");
            Run("tap dtClaimNotNeeded");
            Assert.Contains("[list SalesListView] 3 rows", Run("tap Update"));
        }

        [Fact]
        public void GoalQuestListsTheRewardsAndSavesTheChosenGoal()
        {
            OpenFromMenu("retailer2", "Goal Quest");
            Assert.Contains("=== Quarterly Goal Quest === (GoalQuest", Screen);
            // All rows render on one line, with their cells joined by " | ".
            Assert.Contains("[list GoalQuestList] 3 rows | [0] 1 | 500 | 100 | [1] 2 | 1000 | 250 | [2] 3 | 1500 | 400", Screen);
            // Index 1 selects the second goal, and the confirmation appears in the screen Run
            // returns.
            Assert.Contains("Your selected Goal has been updated successfully", Run("select GoalQuestList 1"));
        }

        [Fact]
        public void NewsListsTheArticlesNewestFirst()
        {
            OpenFromMenu("retailer1", "News");
            Assert.Contains("(ArticlePage", Screen);
            Assert.Contains("[list ArticleListView] 3 rows", Screen);
            // The first and last titles fix the newest-first order.
            Assert.Contains("[0] [tap] [image] (StreamImageSource) | Double points on engine oil this month |", Screen);
            Assert.Contains("[2] [tap] [image] (StreamImageSource) | Redeem your points for gifts |", Screen);
        }

        [Fact]
        public void ArticleOpensWithItsTextAndImages()
        {
            OpenFromMenu("retailer1", "News");
            Assert.Contains("=== New tyre range launched === (MessagePage", Run("tap New tyre range launched"));
            string html = Html();
            Assert.Contains("Sell the new all-season range and claim it as an invoice claim.", html);
            // Article images are inlined as base64 data URIs, and no http-src attribute is left in
            // the HTML.
            Assert.Contains("<img src=\"data:image/jpeg;base64,", html);
            Assert.DoesNotContain("http-src", html);
        }

        [Fact]
        public void ContentPageShowsItsHtml()
        {
            OpenFromMenu("retailer1", "More");
            Assert.Contains("=== Terms and Conditions === (ContentManagedPage", Run("tap Terms and Conditions"));
            // Html reads the WebView of the Terms page opened from More.
            Assert.Contains("Points are valid for two years from the date they are earned.", Html());
        }

        [Fact]
        public void AboutProgramShowsTheProgramPage()
        {
            OpenFromMenu("retailer1", "More");
            Assert.Contains("=== About Program === (AboutProgram", Run("tap About Program"));
            Assert.Contains("Retailer_abt.PNG", Screen);
        }
    }
}
