/*
 * Holds one quarter's performance record with every figure as text, and derives from it a
 * percentage of target for a graph.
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

        public float GraphValue 
        {
            get
            {
                // Both strings parse with the invariant culture, allowing sign, decimals, exponent
                // and comma thousands, and a failed parse leaves 0. Example: "1,250" against
                // "5,000" gives 25, and 1 against 3 gives 33.33 after rounding to two places; a
                // zero or unparseable target returns 0.
                float.TryParse(this.qtD_Performance, NumberStyles.Float | NumberStyles.AllowThousands, CultureInfo.InvariantCulture, out float _qtD);
                float.TryParse(this.target, NumberStyles.Float | NumberStyles.AllowThousands, CultureInfo.InvariantCulture, out float _Target);

                if(_Target != 0)
                {
                    return (float)Math.Round(_qtD / _Target * 100,2);
                }
                else
                {
                    return 0.0f;
                }
            }
        }
    }
}
