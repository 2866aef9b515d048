/*
 * Pairs an Item array with a separate totalNumberOfItems count read from the same JSON body.
 */
using Newtonsoft.Json;

namespace FendaRex.Elnovia.Models
{
    public class ClaimFormApiResponse
    {
        [JsonProperty("totalNumberOfItems")]
        public long TotalNumberOfItems { get; set; }

        [JsonProperty("items")]
        public Item[] Items { get; set; }
    }
}
