/*
 * Holds one article's id, date, title and full text, each property bound by JsonProperty to the
 * JSON key named in its attribute.
 */
using System;
using Newtonsoft.Json;

namespace FendaRex.Elnovia.Models
{
    public class ArticleDetailResponse
    {
        [JsonProperty("id")]
        public string Id { get; set; }

        [JsonProperty("articleDate")]
        public DateTimeOffset ArticleDate { get; set; }

        [JsonProperty("title")]
        public string Title { get; set; }

        [JsonProperty("fullText")]
        public string FullText { get; set; }
    }
}
