/*
 * Holds award filters whose constructor sets sale and claim windows of one year ending today and
 * an empty value filter, and leaves both no-filter flags at false.
 */
using System;

namespace FendaRex.Elnovia.Models
{
    public class MyAwardsFilterSettings
    {
        public string ValueFilter;
        public DateTime SaleStartDate, SaleEndDate, ClaimStartDate, ClaimEndDate;        
        public bool noClaimFilter, noSaleFilter;

        public MyAwardsFilterSettings()
        {
            DateTime end = DateTime.Today;
            DateTime start = end.AddYears(-1);
            
            SaleStartDate = start;
            SaleEndDate = end;
            ClaimStartDate = start;
            ClaimEndDate = end;

            ValueFilter = string.Empty;
        }
    }
}
