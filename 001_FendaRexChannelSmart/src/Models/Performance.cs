/*
 * Holds one quarter's rebate performance row with every figure kept as a string, and derives
 * GraphValue as the percentage of target reached.
 */
using System;
using System.Globalization;
namespace FendaRex.Elnovia.Models
{
    public class Performance
    {
        public string quarter { get; set; }
        public string partnerType { get; set; }
        public string partnerID { get; set; }
        public string rebateType { get; set; }
        public string targetCategory { get; set; }
        public string target { get; set; }
        public string qtD_Performance { get; set; }
        public string rebateAmount { get; set; }
        public string quarterStartDate { get; set; }
        public string createdOn { get; set; }
        /// <summary>
        /// Both strings are parsed with the invariant culture, so "1,500" and "3,000" read as 1500
        /// and 3000 and give 50; a failed parse leaves 0, and a zero target returns 0 instead of
        /// dividing.
        /// </summary>
        public float GraphValue
        {
            get
            {
                float ExpecttedPercentage, ActualPercentage;
                float.TryParse(qtD_Performance, NumberStyles.Float | NumberStyles.AllowThousands, CultureInfo.InvariantCulture, out ActualPercentage);
                float.TryParse(target, NumberStyles.Float | NumberStyles.AllowThousands, CultureInfo.InvariantCulture, out ExpecttedPercentage);
                if (ExpecttedPercentage != 0)
                {
                    var percentage = (ActualPercentage / ExpecttedPercentage) * 100;
                    // Rounds to two decimals, so reaching 2/3 of target gives 66.67.
                    var display = (float)Math.Round(percentage, 2);
                    return display;
                }
                else
                {
                    return 0;
                }
            }
        }
    }
}
