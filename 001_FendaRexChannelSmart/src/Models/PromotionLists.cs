/*
 * Defines JSON shapes for promotion lists and per-user promotion entries: PromotionLists wraps a
 * collection of PromotionList, and PromotionImageList nests a PromotionImages object with a
 * submitted flag and separate image and item lists.
 */
using Newtonsoft.Json;
using System.Collections.Generic;
using System.Collections.ObjectModel;

namespace FendaRex.Elnovia.Models
{
    public class PromotionLists
    {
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
        /// Order is an int here and in UserItemList, so images and item values can each be arranged
        /// by position.
        /// </summary>
        [JsonProperty("order")]
        public int Order { get; set; }
    }

    public class PromotionImageList
    {
        [JsonProperty("promotion")]
        public PromotionImages Promotion { get; set; }
    }

    public class PromotionImages
    {
        [JsonProperty("isSubmitted")]
        public bool IsSubmitted { get; set; }

        [JsonProperty("userImageList")]
        public List<UserImageList> UserImageList { get; set; }

        [JsonProperty("userItemList")]
        public List<UserItemList> UserItemList { get; set; }
    }

    public class UserItemList
    {
        [JsonProperty("order")]
        public int Order { get; set; }

        [JsonProperty("itemValue")]
        public string ItemValue { get; set; }
    }
}
