/*
 * Provides two filter objects whose public fields a caller fills in before a query, with
 * constructors that set usable defaults. The account summary filter starts with no date bounds and
 * an empty user id. The earn history filter starts with a one-year window ending today, page 1 of
 * 25 items, ascending sort and every text filter empty, so a caller only overwrites the fields it
 * narrows on.
 */
using System;

namespace FendaRex.Elnovia.Models
{
    public class AccountSummaryFilterSettings
    {
        /// <summary>
        /// Both bounds are nullable and start null, so an unset bound stays distinct from any real
        /// date.
        /// </summary>
        public DateTime? startDate;
        public DateTime? endDate;
        public string userId;        

        public AccountSummaryFilterSettings()
        {
            startDate = null;
            endDate = null;
            userId = string.Empty;
        }
    }

    public class EarnHistoryFilterSettings
    {
        public string UserID;
        public DateTime TransactionStartDate, TransactionEndDate;
        public string Region, State, MemberName, MemberID, MemberRole, MobileNo, ShopName, DealerRetailerName, CountryDistributorName;
        public int PageNumber, ItemsPerPage;
        public string SortField;
        public bool SortAscending;
        public string Country, Distributor, MSR, RPM;
        public string SearchBy, SearchByText;
        public string SubDistributor;

        public EarnHistoryFilterSettings()
        {
            // Today is local midnight, so the window covers whole days; AddYears(-1) from a 29
            // February lands on 28 February.
            DateTime end = DateTime.Today;
            DateTime start = end.AddYears(-1);

            TransactionStartDate = start;
            TransactionEndDate = end;
            Region = string.Empty;
            State = string.Empty;
            MemberName = string.Empty;
            MemberID = string.Empty;
            MemberRole = string.Empty;
            MobileNo = string.Empty;
            ShopName = string.Empty;
            DealerRetailerName = string.Empty;
            CountryDistributorName = string.Empty;

            SortField = string.Empty;
            SortAscending = true;

            Country = string.Empty;
            Distributor = string.Empty;
            MSR = string.Empty;
            MemberRole = string.Empty;
            RPM = string.Empty;
            Region = string.Empty;
            SearchBy = string.Empty;
            SearchByText = string.Empty;
            State = string.Empty;
            SubDistributor = string.Empty;

            UserID = string.Empty;
            PageNumber = 1;
            ItemsPerPage = 25;
        }
    }
}
