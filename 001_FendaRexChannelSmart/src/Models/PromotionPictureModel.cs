/*
 * Carries a promotion picture upload with its stream and image-box position, plus one item entry
 * for an image-contest promotion.
 */
using System;
using System.IO;
using System.Net.NetworkInformation;

namespace FendaRex.Elnovia.Models
{
    public class PromotionPictureModel
    {
        public Guid promotionId { get; set; }
        public string promotionCode { get; set; }
        public string fileName { get; set; }
        public Stream file { get; set; }
        public string imageBoxOrder { get; set; }

    }

    public class ImageContestPromotionDataModel
    {
        
        /// <summary>
        /// Here the id is a string and the order an int, unlike the picture model's Guid and
        /// string.
        /// </summary>
        public string promotionId { get; set; }
        public string promotionCode { get; set; }
        public string itemType { get; set; }
        public int itemOrder { get; set; }
        public string itemValue { get; set; }

    }
}
