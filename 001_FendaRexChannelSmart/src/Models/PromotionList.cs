/*
 * Maps one promotion's JSON fields onto properties through Newtonsoft attributes, pairing the raw
 * start and end dates with a preformatted end-date string.
 */
using Newtonsoft.Json;
using System;
using Xamarin.Forms;

namespace FendaRex.Elnovia.Models
{
    public class PromotionList
    {
        [JsonProperty("startDate")]
        public DateTime StartDate { get; set; }

        [JsonProperty("endDate")]
        public DateTime EndDate { get; set; }

        [JsonProperty("formattedendDate")]
        public string FormattedEndDate { get; set; }

        [JsonProperty("promotionPicturePath")]
        public string PromotionPicturePath { get; set; }

        /// <summary>
        /// A Xamarin.Forms ImageSource sits beside the picture path, so the type mixes wire data
        /// with a value the UI can display.
        /// </summary>
        [JsonProperty("promotionPictureSource")]
        public ImageSource PromotionPictureSource { get; set; }

        [JsonProperty("numberOfImages")]
        public int NumberOfImages { get; set; }

        /// <summary>
        /// Attributes arrive as a single JSON string and are not parsed into objects here.
        /// </summary>
        [JsonProperty("attributesJson")]
        public string AttributesJson { get; set; }

        [JsonProperty("id")]
        public string Id { get; set; }

        [JsonProperty("code")]
        public string Code { get; set; }

        [JsonProperty("name")]
        public string Name { get; set; }

        [JsonProperty("promotionType")]
        public string PromotionType { get; set; }
    }
}
