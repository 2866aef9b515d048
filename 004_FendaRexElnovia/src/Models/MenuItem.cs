/*
 * Models a menu tree read from JSON, where each item lists its children, its display position, its
 * menu type, whether it shows, and its label per culture in a dictionary.
 */
using Newtonsoft.Json;
using System.Collections.Generic;

namespace FendaRex.Elnovia.Models
{
    public class MenuItem
    {
        [JsonProperty("id")]
        public string Id { get; set; }

        [JsonProperty("parentId")]
        public object ParentId { get; set; }

        [JsonProperty("url")]
        public string Url { get; set; }

        [JsonProperty("translations")]
        public Dictionary<string, string> Translations { get; set; }

        [JsonProperty("children")]
        public MenuItem[] Children { get; set; }

        [JsonProperty("displayIndex")]
        public int DisplayIndex { get; set; }

        [JsonProperty("menuType")]
        public string MenuType { get; set; }

        [JsonProperty("show")]
        public bool Show { get; set; }

        [JsonProperty("name")]
        public string Name { get; set; }

    }

    public class Translations
    {
        [JsonProperty("en-GB")]
        public string enGB { get; set; }

    }
}
