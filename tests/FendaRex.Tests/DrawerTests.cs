/*
 * Drives the app through text commands from the AppTest base (LogIn, Run, menu, tap, pick) and
 * checks the rendered Screen text to verify drawer navigation, session persistence across a
 * relaunch, logout and the web-backed pages. Most tests log in, open the menu, tap an item, then
 * assert on the page's title line and the content it renders. Where the text dump is not enough,
 * Phone.OnMain reads the live Xamarin.Forms view tree on the main thread. Tests that switch users
 * dispose Phone before the second LogIn.
 */
using System.Diagnostics;
using Microcharts.Forms;
using Xamarin.Forms;
using Xunit;

namespace FendaRex.Tests
{
    public class DrawerTests : AppTest
    {
        public DrawerTests(ApiServer api) : base(api) { }

        // Quits the app and starts the phone stand-in again as a new process on the same data folder, as a relaunch.
        string Relaunch()
        {
            // The data folder is read before quitting so the new process opens the same stored
            // data, and the relaunch only sees what the first instance persisted.
            string data = Environment.GetEnvironmentVariable("PHONE_DATA_DIR");
            // The running instance is quit before the new process starts, so the second run begins
            // from persisted data alone rather than live memory.
            Run("quit");
            // Process requires UseShellExecute false when standard input and output are
            // redirected, and the redirects let the test send commands and capture the printed
            // screen.
            var start = new ProcessStartInfo("dotnet", $"\"{Path.Combine(AppContext.BaseDirectory, "Phone.dll")}\" --data \"{data}\"")
            {
                RedirectStandardInput = true,
                RedirectStandardOutput = true,
                UseShellExecute = false,
            };
            using var phone = Process.Start(start);
            // The new process receives a single quit and then end of input, so it renders its
            // opening screen, exits, and everything it printed is collected.
            phone.StandardInput.WriteLine("quit");
            phone.StandardInput.Close();
            // Screen is replaced with the relaunched process's output, so later asserts check that
            // run rather than the in-process one.
            Screen = phone.StandardOutput.ReadToEnd();
            // Reading all output before waiting keeps the child from blocking on a full output
            // pipe while the test waits for it to exit.
            phone.WaitForExit();
            return Screen;
        }

        /// <summary>
        /// Looks up the named WebView on the visible page on the main thread and returns its HTML,
        /// or null when its source is not an HtmlWebViewSource.
        /// </summary>
        string Html(string webView) =>
            Phone.OnMain(() => (((ContentPage)Phone.VisiblePage).FindByName<WebView>(webView).Source as HtmlWebViewSource)?.Html);

        [Fact]
        public void RelaunchResumesTheSessionWithoutLogin()
        {
            LogIn("retailer1");
            Relaunch();
            Assert.Contains("=== Home === (HomePage", Screen);
            Assert.Contains("Prakash Patil", Screen);
            // The absence of StartUpPage shows the login screen was skipped and the stored session
            // was used.
            Assert.DoesNotContain("StartUpPage", Screen);
        }

        [Fact]
        public void DrawerShowsTheUserAndTheMenus()
        {
            LogIn("retailer1");
            // The first user's drawer lacks Register Account, so the second login shows that the
            // menu depends on the user's role.
            Assert.DoesNotContain("Register Account", Run("menu"));
            // Disposing Phone ends the first session so the second LogIn starts a fresh app.
            Phone.Dispose();
            LogIn("msr1");
            Run("menu");
            Assert.Contains("=== menu: Menu ===", Screen);
            Assert.Contains("Manoj Rao", Screen);
            Assert.Contains("MSR", Screen);
            // The pipe prefix and trailing newline require each title to be a whole menu row, so a
            // shorter title cannot be satisfied by a longer one that contains it.
            foreach (string title in new[] { "Home", "My Profile", "Points Summary", "More", "Register Account", "Security Settings", "Experience", "Redeem Rewards", "Logout" })
                Assert.Contains("| " + title + "\n", Screen);
        }

        [Fact]
        public void GroupSubItemOpensItsPage()
        {
            LogIn("retailer1");
            Run("menu");
            // Tapping a group expands it in place: the screen stays on the menu and its sub-items
            // become tappable.
            Assert.Contains("=== menu: Menu ===", Run("tap More"));
            Run("tap Team Hub");
            Assert.Contains("=== Team Hub === (HubPage", Screen);
            Assert.Contains("Top earners this quarter", Screen);
        }

        [Fact]
        public void ExternalLinkOpensOutsideTheApp()
        {
            LogIn("retailer1");
            Run("menu");
            // An external link shows up as an "[open]" line instead of a new page being pushed.
            Assert.Contains("[open] https://loyalty-program.example/Contacts/ContactUs", Run("tap Contact Us"));
        }

        [Fact]
        public void QuizGameQandAAndPwaOpenInWebPages()
        {
            LogIn("retailer1");
            Run("menu");
            Run("tap Quiz");
            Assert.Contains("=== Quiz === (QanQ", Screen);
            // A "[web name] address" line records the address the named WebView was given.
            Assert.Contains("[web QanQWebView] https://loyalty-program.example/quizandquestionnaire/index/e35ab7fd-4fe5-5723-aff5-f362fc3b1209", Screen);
            Run("menu");
            Run("tap Game Arcade");
            Assert.Contains("=== Game Arcade -game === (QanQ", Screen);
            Assert.Contains("/gamearcade/index/25e4c842-1214-52db-8ad3-a8cbc5d81b94", Screen);
            Run("menu");
            Assert.Contains("=== Q & A === (QanQ", Run("tap Q & A"));
            Run("menu");
            // PWA entries open PwaSectionPage, while quiz, game and Q & A share the QanQ page.
            Assert.Contains("=== Survey === (PwaSectionPage", Run("tap ALNERIO Survey PWA"));
            Run("menu");
            Assert.Contains("=== Quavivia === (PwaSectionPage", Run("tap Quavivia PWA"));
            Assert.Contains("[web PwaWebView] https://loyalty-program.example/", Screen);
        }

        [Fact]
        public void DrawerLogoutEndsTheSession()
        {
            LogIn("retailer1");
            Run("menu");
            Assert.Contains("=== StartUpPage ===", Run("tap Logout"));
            // The relaunch landing on StartUpPage shows logout also cleared the stored session,
            // the opposite of the first test.
            Assert.Contains("=== StartUpPage ===", Relaunch());
        }

        [Fact]
        public void BackOnHomeAsksBeforeLoggingOut()
        {
            LogIn("retailer1");
            // Back on Home asks for confirmation instead of leaving; No keeps Home, and Yes logs
            // out.
            Assert.Contains("Do You Wish To Logout?", Run("back"));
            Assert.Contains("=== Home ===", Run("No"));
            Run("back");
            Assert.Contains("=== StartUpPage ===", Run("Yes"));
        }

        [Fact]
        public void RedeemRewardsOpensTheMerchandiseCatalogueUnlessOnHold()
        {
            LogIn("retailer1");
            Run("menu");
            Run("tap Redeem Rewards");
            Assert.Contains("=== Merchandise Market === (RedeemWebview", Screen);
            // The catalogue page carries a form whose action is the API's catalogue landing
            // address; the next check requires a non-empty token value, written without a space
            // between attributes.
            Assert.Contains("action='" + Api.Root + "/v1.0/sso/catalogue/landing'", Html("redeemWeb"));
            Assert.Matches("name=\"token\"value='[^']+'", Html("redeemWeb"));
            Phone.Dispose();
            LogIn("retailer2");
            Run("menu");
            // The second user is refused access, and after OK the market page never opens.
            Assert.Contains("Sorry, you are not authorized to access the rewards catalogue", Run("tap Redeem Rewards"));
            Assert.DoesNotContain("Merchandise Market", Run("OK"));
        }

        [Fact]
        public void ExperienceOpensTheExperienceCatalogue()
        {
            LogIn("retailer1");
            Run("menu");
            Run("tap Experience");
            Assert.Contains("=== Experience Market === (RedeemWebview", Screen);
            string html = Html("redeemWeb");
            Assert.Contains("action='" + Api.Root + "/v1.0/sso/experienceCatalogue/landing'", html);
            // The experience form sends the program id and the user's first name as fields.
            Assert.Contains("name=\"program_id\"value='PRG1001'", html);
            Assert.Contains("name=\"first_name\"value='Prakash'", html);
        }

        [Fact]
        public void RedeemPointsShowsTheBalance()
        {
            LogIn("retailer1");
            Run("menu");
            Run("tap Redeem Points");
            Assert.Contains("=== Redeem Points === (RedeemPointsPage", Screen);
            // The greeting joins first and last name without a space.
            Assert.Contains("Hi PrakashPatil!!!", Screen);
            Assert.Contains("You have 1300 points", Screen);
        }

        [Fact]
        public void RewardsCatalogueOpensTheSignOnAddress()
        {
            LogIn("retailer1");
            Run("menu");
            Run("tap Rewards Catalogue");
            Assert.Contains("=== Rewards Catalogue === (RedeemWeb", Screen);
            Assert.Contains("[web redeemWeb] " + Api.Root + "/v1.0/sso/catalogue/landing", Screen);
        }

        [Fact]
        public void ReportsShowTheChartsAndAWeekRange()
        {
            LogIn("retailer1");
            Run("menu");
            Run("tap Reports");
            Assert.Contains("=== Reports === (ReportPage", Screen);
            Assert.Contains("Total Points Awarded", Screen);
            Assert.Contains("[date ToDatePicker]", Screen);
            // The To picker's row reads "(disabled)" until a From date is chosen.
            Assert.Contains("(disabled)", Screen.Split('\n').First(l => l.Contains("ToDatePicker")));
            // The chart values are read from the ChartView's entries, because the text dump does
            // not show them.
            var totals = Phone.OnMain(() => ((ContentPage)Phone.VisiblePage).FindByName<ChartView>("chartView").Chart.Entries.Select(e => e.ValueLabel).ToList());
            Assert.Equal(new[] { "108", "1080" }, totals);
            DateTime from = DateTime.Today.AddDays(-20);
            Run("pick FromDatePicker " + from.ToString("yyyy-MM-dd"));
            Run("pick ToDatePicker " + DateTime.Today.ToString("yyyy-MM-dd"));
            // Picking To today after a From 20 days ago still leaves To at From plus 6 days, so
            // the range stays one week: From today−20 gives To today−14.
            Assert.Contains("[date ToDatePicker] " + from.AddDays(6).ToString("yyyy-MM-dd") + "\n", Screen);
        }

        [Fact]
        public void EmbeddedReportOpensTheReportPage()
        {
            LogIn("retailer1");
            Run("menu");
            Run("tap Embedded Report");
            Assert.Contains("=== Embedded Report === (PowerBIReportPage", Screen);
            Assert.Contains("[web ReportWebView] https://loyalty-program.example/embeddedReportPage/view/113ba79b-45a1-5506-857d-5b74a8d12923", Screen);
        }
    }
}
