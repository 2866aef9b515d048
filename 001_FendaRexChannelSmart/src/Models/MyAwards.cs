using System;
using Newtonsoft.Json;

namespace FendaRex.Elnovia.Models
{
    // Class for My Awards Api calls
    public class MyAwardsApiResponse
    {
        /// <summary>
        /// Count of items that satisfies search condition
        /// </summary>
        [JsonProperty("totalNumberOfItems")]
        public long TotalNumberOfItems { get; set; }

        /// <summary>
        /// MyAward Item List 
        /// </summary>
        [JsonProperty("items")]
        public Item[] Items { get; set; }

        /// <summary>
        /// Item Column Name and Description
        /// </summary>
        [JsonProperty("itemElements")]
        public ItemElement[] ItemElements { get; set; }

    }

    public class MyAwardsFilterSettings
    {
        public DateTime SaleStartDate;
        public DateTime SaleEndDate;
        public DateTime ClaimStartDate;
        public DateTime ClaimEndDate;
        public String ValueFilter;
        /// <summary>
        /// Lowercase flags sit beside the date ranges that they presumably switch off; the shown
        /// code never reads them.
        /// </summary>
        public Boolean noClaimFilter;
        public Boolean noSaleFilter;

        /// <summary>
        /// Defaults both sale and claim ranges to the year ending today, with no value filter.
        /// </summary>
        public MyAwardsFilterSettings()
        {
            // Read once so all four dates share the same day, even if the constructor runs across
            // midnight.
            var today = DateTime.Today;
            var yearAgo = today.AddYears(-1);
            SaleStartDate = yearAgo;
            SaleEndDate = today;
            ClaimStartDate = yearAgo;
            ClaimEndDate = today;
            ValueFilter = String.Empty;
        }
    }
}
