/*
 * Holds sales counts split into very active, active, moderately active, not active and other
 * users, a separate total count, and the x-axis display and header texts for a chart.
 */
namespace FendaRex.Elnovia.Models
{
    public class SalesReportModel
    {
        public int veryActiveUserSalesCount { get; set; }
        public int activeUserSalesCount { get; set; }
        public int moderateActiveUserSalesCount { get; set; }
        public int notActiveUserSalesCount { get; set; }
        public int othersSalesCount { get; set; }
        public int TotalSalesCount { get; set; }
        public string xAxisDisplayText { get; set; }
        public string xAxisHeaderText { get; set; }
    }
}
