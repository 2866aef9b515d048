/*
 * Gives claim-form filtering a default date window and status, and pairs a claim status's internal
 * name with its display name.
 */
using System;
using FendaRex.Elnovia.Constants;

namespace FendaRex.Elnovia.Models
{
    public class ClaimFormFilterSettings
    {
        public ClaimFormFilterSettings()
        {
            // DateTime.Today has no time part, so the window runs from midnight one year back to
            // midnight today; AddYears on a 29 February lands on 28 February.
            DateTime endDate = DateTime.Today;
            DateTime startDate = endDate.AddYears(-1);

            this.StartDate = startDate;
            this.EndDate = endDate;
            this.ClaimStatus = AppStrings.ClaimForm.ClaimStatusAny_ForDisplay;
            this.ValueFilter = string.Empty;
        }

        public DateTime StartDate;
        public DateTime EndDate;
        public string ClaimStatus;
        public string ValueFilter;
    }

    public class ClaimStatus
    {
        public string Name { get; set; }
        public string DisplayName { get; set; }
        public string Index { get; set; }

        public ClaimStatus()
        {

        }
        public ClaimStatus(string name, string dispName)
        {
            this.Name = name;
            this.DisplayName = dispName;
        }
    }
}
