/*
 * Holds points statement data: a balance summary, a promotion id and name pair, and a page of
 * statement lines whose date and points are also offered as display strings.
 */
using System;

namespace FendaRex.Elnovia.Models
{
    public class PointsSummary
    {
        public string accountId { get; set; }
        public int beginningBalance { get; set; }
        public int endingBalance { get; set; }
        public int pendingBalance { get; set; }
        public int totalAdjusted { get; set; }
        public int totalEarned { get; set; }
        public int totalRedeemed { get; set; }

    }
    public class PromotionsList
    {
        public string id { get; set; }
        public string name { get; set; }
    }

    public class PointsStatementItem
    {
        public string userId { get; set; }
        public DateTime date { get; set; }

        public string Date
        {
            // The slashes in this format take the current culture's date separator, so a culture
            // that uses dots shows dd.MM.yyyy.
            get { return this.date.ToString("dd/MM/yyyy"); }
        }
        public string batchId { get; set; }
        public int points { get; set; }

        public string Points
        {
            get { return this.points.ToString(); }
        }
        public string promotionName { get; set; }
        public string promotionId { get; set; }
        /// <summary>
        /// Starts as an empty string, so a line created without a description does not hold null.
        /// </summary>
        public string description { get; set; } = "";
    }

    public class PointsStatementList
    {
        public int totalNumberOfItems { get; set; }
        public System.Collections.ObjectModel.ObservableCollection<PointsStatementItem> items { get; set; }
    }
}
