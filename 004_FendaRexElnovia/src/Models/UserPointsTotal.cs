/*
 * Two reporting rows: one holds a total of issued points with its x-axis label texts, and the
 * other holds a single points award with its details and a string date.
 */
namespace FendaRex.Elnovia.Models
{
    #region Points Awarded
    public class TotalPointsAwardedReport
    {
        public int totalIssuedPoints { get; set; }
        public string xAxisDisplayText { get; set; }
        public string xAxisHeaderText { get; set; }
    }
    public class PointsAwarded
    {
        public int pointsAwarded { get; set; }
        public string pointsDetails { get; set; }
        public string pointsDate { get; set; }
    }
    #endregion
}
