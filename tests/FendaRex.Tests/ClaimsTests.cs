/*
 * Covers coupon claims, invoice claims with their product lines and files, the sales claim list
 * and its filter, claim approval and coupon claim history, each driven from the menu after signing
 * in. xUnit builds a new class instance for each test, so each test gets its own temp folder for
 * the files it attaches. NewFile writes zero-filled files of a chosen size there, and AttachFile
 * gives a path to the file picker's prompt. Rows reads a list's row count from the screen, so
 * counts can be compared before and after an action.
 */
using System.Globalization;
using System.Text.RegularExpressions;
using Xunit;

namespace FendaRex.Tests
{
    public class ClaimsTests : AppTest
    {
        /// <summary>
        /// A new folder for each test instance, created by the constructor.
        /// </summary>
        readonly string folder = Path.Combine(Path.GetTempPath(), "fendarex-claims-" + Guid.NewGuid().ToString("N"));

        public ClaimsTests(ApiServer api) : base(api)
        {
            Directory.CreateDirectory(folder);
        }

        static string Day(int daysAgo) => DateTime.Today.AddDays(-daysAgo).ToString("yyyy-MM-dd");

        /// <summary>
        /// dd/MM/yyyy, the way the sales list prints sale dates.
        /// </summary>
        static string SaleDay(int daysAgo) => DateTime.Today.AddDays(-daysAgo).ToString("dd/MM/yyyy");

        /// <summary>
        /// Takes the number from a line like "[list SalesListView] 8 rows", and the pattern also
        /// matches "1 row". If the list is not on the screen, the group is empty and int.Parse
        /// throws.
        /// </summary>
        int Rows(string list) => int.Parse(Regex.Match(Screen, @"\[list " + list + @"\] (\d+) row").Groups[1].Value);

        string NewFile(string name, int size)
        {
            // The content is size zero bytes; the upload checks below react to the file's
            // extension and length.
            string path = Path.Combine(folder, name);
            File.WriteAllBytes(path, new byte[size]);
            return path;
        }

        string AttachFile(string path)
        {
            // The picker icon offers a choice, that choice opens the file picker, and the path
            // answers its prompt; the screen shown after the path is returned.
            Run("tap filePicker.png");
            Run("Choose Invoice File");
            return Run(path);
        }

        void OpenInvoiceClaim(string user)
        {
            LogIn(user);
            Run("menu");
            Run("tap Invoice Claim");
        }

        // The invoice form filled in up to the product line and the files.
        void FillInvoice(string number)
        {
            Run("type Dealer name Metro Garage");
            Run("type Number of items 2");
            Run("type Invoice amount 1000");
            Run("type Invoice Number " + number);
            // The sale date is 4 days back; the product line and the files are left to FillLine
            // and AttachFile.
            Run("pick Date Of Sale " + Day(4));
        }

        void FillLine()
        {
            Run("pick Product EO-1L");
            Run("type Value 1000");
            Run("type Quantity 2");
        }

        [Fact]
        public void ClaimPointsCreditsTheValidCouponsOfAtMostEight()
        {
            LogIn("mechanic1");
            Run("menu");
            Run("tap Claim Points");
            Run("type CouponEntry RX1");
            // Too short to be a coupon code.
            Assert.Contains("Enter a valid coupon code", Run("tap AddCoupon"));
            // Eight codes fill the list with RX10000001 last, so the ninth code is refused.
            foreach (string code in new[] { "RX10000002", "RX10000003", "RX10000004", "RX10000005", "RX10000006", "RX10000007", "RX10000008", "RX10000001" })
            {
                Run("type CouponEntry " + code);
                Run("tap AddCoupon");
            }
            Run("type CouponEntry RX10000009");
            Assert.Contains("Can claim max of 8 coupons at a time", Run("tap AddCoupon"));
            // Closes the first listed coupon, RX10000002, which leaves 7.
            Run("tap close.png");
            Assert.Equal(7, Rows("ListAppliedCoupons"));
            Assert.DoesNotContain("RX10000002", Screen);
            Run("type CouponEntry RX10000003");
            // A code already in the list gets the same refusal as an invalid one.
            Assert.Contains("Enter a valid coupon code", Run("tap AddCoupon"));
            Assert.Contains("=== CouponClaimSuccessPage ===", Run("tap Claim"));
            // Of the 7 coupons sent, RX10000001 fails and the other 6 are credited.
            Assert.Contains("6 of 7 coupon(s) claimed, 290 points credited", Screen);
            Assert.Contains("RX10000003 | Success", Screen);
            Assert.Contains("RX10000001 | Failed", Screen);
            Run("back");
            Run("back");
            Run("tap EarnedPointsLayout");
            // The earned-points detail lists the credited coupon with its points and part number.
            Assert.Contains("100 | Coupon Code: RX10000003 | Part No: AIR-FLT |", Run("tap Ravi Sharma"));
        }

        [Fact]
        public void InvoiceClaimSubmitsTheInvoiceWithItsFile()
        {
            OpenInvoiceClaim("retailer1");
            // An empty form is refused at its first field.
            Assert.Contains("Please enter value for Dealer name", Run("tap Submit"));
            Run("Ok");
            FillInvoice("INV-0500");
            FillLine();
            AttachFile(NewFile("INV-0500.pdf", 1000));
            Assert.Contains("Invoice Claimed Succesfully - Invoice ID : ", Run("tap Submit"));
            Run("Ok");
            Run("menu");
            Run("tap Claim Approval");
            // The claim appears in Claim Approval with its sale date in dd-MMM-yyyy under the
            // invariant culture.
            Assert.Contains("InvoiceNo | INV-0500 | Sale Date | " + DateTime.Today.AddDays(-4).ToString("dd-MMM-yyyy", CultureInfo.InvariantCulture) + " | SKU | EO-1L | Quantity | 2 | Value | 1000", Screen);
        }

        // the server's refusal is shown and the form starts again
        [Fact]
        public void InvoiceClaimShowsTheServersRefusal()
        {
            OpenInvoiceClaim("retailer1");
            FillInvoice("INV-1001");
            FillLine();
            AttachFile(NewFile("INV-1001.pdf", 1000));
            // The server's message names the invoice number. After it is dismissed the Value entry
            // is empty, which shows the form was reset.
            Assert.Contains("Invoice Claim failed -Invoice number INV-1001 has already been claimed.", Run("tap Submit"));
            Run("Ok");
            Assert.Contains("[entry Value] \n", Screen);
        }

        [Fact]
        public void InvoiceProductLinesAreAddedOnlyWhenFilledAndCanBeRemoved()
        {
            OpenInvoiceClaim("retailer2");
            // Tapping + with an empty line is refused.
            Assert.Contains("Please fill all line item data", Run("tap +"));
            Run("Ok");
            FillLine();
            Run("tap +");
            Assert.Equal(2, Regex.Matches(Screen, @"\[picker Product\]").Count);
            // Value#2 addresses the second of the two Value entries.
            Assert.Contains("[entry Value] 500", Run("type Value#2 500"));
            Assert.Contains("Line item deleted", Run("tap bin.png"));
            // bin.png removes one line, leaving a single Product picker.
            Assert.Single(Regex.Matches(Screen, @"\[picker Product\]"));
        }

        [Fact]
        public void InvoiceFilesAreCheckedForTypeAndSizeAndCanBeRemoved()
        {
            OpenInvoiceClaim("retailer2");
            FillInvoice("INV-7000");
            FillLine();
            // The rest of the form is filled, so the missing file is the only reason left for
            // refusal.
            Assert.Contains("Please upload at least 1 file", Run("tap Submit"));
            Run("OK");
            Assert.Contains("File type not allowed to upload!", AttachFile(NewFile("invoice.exe", 10)));
            Run("Ok");
            // 3 * 1024 * 1024 = 3,145,728 bytes, which is over the size limit.
            Assert.Contains("Maximum upload file size exceeded", AttachFile(NewFile("big.pdf", 3 * 1024 * 1024)));
            Run("Ok");
            // An accepted file is listed by its name with its own bin button.
            Assert.Contains("invoice.jpg\n[imagebutton] bin.png", AttachFile(NewFile("invoice.jpg", 1000)));
            Assert.Contains("File Removed", Run("tap bin.png"));
            Assert.DoesNotContain("invoice.jpg", Screen);
            // a file that the server refuses is reported, though the invoice is claimed (below the listed approvals'
            // first row, whose files are downloaded)
            Run("type Invoice Number INV-0700");
            AttachFile(NewFile("empty.pdf", 0));
            Assert.Contains("Invoice claimed but file upload failed - Invoice ID : ", Run("tap Submit"));
        }

        [Fact]
        public void SalesClaimListsTheSales()
        {
            LogIn("retailer1");
            Run("menu");
            Assert.Contains("=== Claim Form === (ClaimFormPage", Run("tap Sales Claim"));
            Assert.Equal(8, Rows("SalesListView"));
            Assert.Contains("[0] " + SaleDay(5) + " | Engine Oil 4L | 10 |", Screen);
            Assert.Contains("[7] " + SaleDay(90) + " | Air Filter | 12 |", Screen);
        }

        // the own claim can still be cancelled after the app starts again on the resumed session
        [Fact]
        public void SalesAreClaimedCancelledAndChallenged()
        {
            LogIn("retailer1");
            Run("menu");
            Run("tap Sales Claim");
            Assert.Contains(SaleDay(5) + " | Engine Oil 4L | 10 | Claimed | [button] Cancel", Run("tap Claim"));
            // Restart keeps the phone's data folder, so the session resumes without signing in and
            // the menu opens straight away.
            Restart();
            Run("menu");
            Assert.Contains(SaleDay(5) + " | Engine Oil 4L | 10 | Claimed | [button] Cancel", Run("tap Sales Claim"));
            // Cancel turns the claimed sale back to Unclaimed with a Claim button.
            Assert.Contains(SaleDay(5) + " | Engine Oil 4L | 10 | Unclaimed | [button] Claim", Run("tap Cancel"));
            // Challenge with no reason is refused.
            Assert.Contains("Please provide a reason for challenging this sale", Run("tap Challenge"));
            Run("OK");
            Run("type Reason for Challenge Sold by me");
            // With a reason given, the sale 41 days back becomes Challenged.
            Assert.Contains(SaleDay(41) + " | Spark Plug | 50 | Challenged\n", Run("tap Challenge"));
        }

        // the end date can't go before the start; Reset then Back shows all sales again
        [Fact]
        public void SalesFilterShowsTheChosenStatusAndDates()
        {
            LogIn("retailer1");
            Run("menu");
            Run("tap Sales Claim");
            Run("tap icon_settings.png");
            Run("tap txtStartDate");
            Run("pick startDatePicker " + Day(15));
            Run("tap txtEndDate");
            // An end date 20 days back would come before the start date 15 days back, so the
            // picker keeps the start date.
            Assert.Contains("[date endDatePicker] " + Day(15), Run("pick endDatePicker " + Day(20)));
            Run("pick endDatePicker " + Day(0));
            Run("pick claimStatusPicker Unclaimed");
            Assert.Contains("=== Claim Form ===", Run("tap Update"));
            // Unclaimed sales from 15 days back to today are the two sold 5 and 12 days back.
            Assert.Equal(2, Rows("SalesListView"));
            Assert.Contains(SaleDay(5) + " | Engine Oil 4L | 10 | Unclaimed", Screen);
            Assert.Contains(SaleDay(12) + " | Brake Pad Set | 4 | Unclaimed", Screen);
            Run("tap icon_settings.png");
            Run("tap Reset");
            Run("back");
            // Back after Reset reloads the list without the app awaiting it, so the check waits
            // with WaitFor.
            Assert.Contains("[list SalesListView] 8 rows", WaitFor("[list SalesListView] 8 rows"));
        }

        [Fact]
        public void ClaimApprovalApprovesAndRejectsInvoiceLines()
        {
            LogIn("retailer1");
            Run("menu");
            Assert.Contains("=== Claim Approval === (ClaimHistoryScreen", Run("tap Claim Approval"));
            // The rows are counted first, so the checks below hold whatever number the list starts
            // with.
            int waiting = Rows("lstClaimsSummary");
            Assert.Contains("Invoice Claim Approved", Run("tap Approve"));
            // An approved line leaves the waiting list.
            Assert.Equal(waiting - 1, Rows("lstClaimsSummary"));
            Assert.Contains("(RejectAction", Run("tap Reject"));
            // Tapping Reject inside the popup with no reason leaves the popup open.
            Assert.Contains("(RejectAction", Run("tap Reject"));
            Run("type txtRejectReason Not our product");
            Assert.Contains("Invoice Rejected", Run("tap Reject"));
            Assert.Equal(waiting - 2, Rows("lstClaimsSummary"));
            Run("tap icon_settings.png");
            Run("pick pckStatus Rejected");
            Run("tap Search");
            // The Rejected filter shows the line rejected here and another line with a different
            // reason.
            Assert.Contains("| Rejected | Reject Reason | Not our product |", Screen);
            Assert.Contains("| Rejected | Reject Reason | Product not covered |", Screen);
        }

        // the invoice's files are downloaded into the phone's Downloads folder
        [Fact]
        public void ClaimApprovalDownloadsTheInvoiceFiles()
        {
            LogIn("retailer1");
            Run("menu");
            Run("tap Claim Approval");
            Assert.Contains("File(s) downloaded!", Run("tap downloader.png"));
            // Downloads go to files/Download under the phone's data folder and are named after
            // their invoices.
            string folder = Path.Combine(Environment.GetEnvironmentVariable("PHONE_DATA_DIR"), "files", "Download");
            Assert.NotEmpty(Directory.GetFiles(folder, "INV-*.jpg"));
        }

        [Fact]
        public void ClaimApprovalChallengesAnInvoiceLine()
        {
            LogIn("retailer1");
            Run("menu");
            Run("tap Claim Approval");
            Assert.Contains("(ChallengePopup", Run("tap Challenge"));
            Run("type txtChallengeReason Stock mismatch");
            Assert.Contains("Invoice Challenged", Run("tap Challenge"));
            // The selling user is matched by \w+, so only that a word is present is checked.
            Assert.Matches(@"\[image\] Challenged.PNG \| Challenged \| Reject Reason \| Selling User \| \w+ \| Remarks \| Stock mismatch", Screen);
        }

        [Fact]
        public void CouponClaimHistoryListsAndSearchesTheClaims()
        {
            LogIn("retailer1");
            Run("menu");
            Assert.Contains("=== Coupon Claim History ===", Run("tap Coupon Claim History"));
            // Two claims are listed; the first was made 9 days back and was refused.
            Assert.Equal(2, Rows("lstClaimDetail"));
            Assert.Contains("[0] Coupon Code | RX99999999 | Product ID | Claimed Date | " + DateTime.Today.AddDays(-9).ToString("dd-MMM-yyyy", CultureInfo.InvariantCulture) + " | Reject Reason | Invalid coupon code | Points | 0", Screen);
            Assert.Contains("[1] Coupon Code | RX10000001 |", Screen);
            Run("tap icon_settings.png");
            Run("type txtCoupon RX10000001");
            Run("tap Search");
            // Searching by coupon code leaves one row.
            Assert.Equal(1, Rows("lstClaimDetail"));
            Assert.Contains("[0] Coupon Code | RX10000001 | Product ID | 1c23cd4f-e086-505e-8f8c-a559fa8a1ed8 |", Screen);
        }
    }
}
