using Newtonsoft.Json;
using System.Collections.ObjectModel;

namespace FendaRex.Elnovia.Models
{
    public class PromotionLists
    {
        /// <summary>
        /// ObservableCollection so bound lists refresh on add or remove.
        /// </summary>
        [JsonProperty("promotionList")]
        public ObservableCollection<PromotionList> PromotionList { get; set; }
    }

    public class UserImageList
    {
        [JsonProperty("promotionImageId")]
        public string PromotionImageId { get; set; }

        [JsonProperty("promotionImagePath")]
        public string PromotionImagePath { get; set; }

        /// <summary>
        /// Position of the user's image among a promotion's images.
        /// </summary>
        [JsonProperty("order")]
        public int Order { get; set; }
    }
}
