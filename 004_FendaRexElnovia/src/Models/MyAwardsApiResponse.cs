/*
 * Receives a page of award records from JSON: a total count and two arrays, one of Item records
 * and one of ItemElement records.
 */
using Newtonsoft.Json;

namespace FendaRex.Elnovia.Models
{
    public class MyAwardsApiResponse
    {
        [JsonProperty("totalNumberOfItems")]
        public long TotalNumberOfItems { get; set; }

        [JsonProperty("items")]
        public Item[] Items { get; set; }

        [JsonProperty("itemElements")]
        public ItemElement[] ItemElements { get; set; }
    }
}
