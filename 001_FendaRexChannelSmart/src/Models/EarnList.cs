using System.Collections.Generic;

namespace FendaRex.Elnovia.Models
{
    /// <summary>
    /// The earn history report: a month row per item, each with its scored transactions.
    /// </summary>
    public class EarnList
    {
        public EarnHistoryReportList earnHistoryReportList { get; set; }
    }

    public class EarnHistoryReportList
    {
        public int totalNumberOfItems { get; set; }
        public List<ItemReport> items { get; set; }
    }

    public class ItemReport
    {
        public string month { get; set; }
        public string description { get; set; }
        public string Points { get; set; }
        public List<TransactionList> transactionList { get; set; }
    }

    public class TransactionList
    {
        public string parameter { get; set; }
        public string achievement { get; set; }
        public int points { get; set; }
    }
}
