/*
 * Describes a claim configuration read from JSON: day limits, an array of Instruction entries that
 * each carry a culture, column settings and file-upload settings. Every property has an explicit
 * JsonProperty key, so the lowercase C# names of the file settings do not affect which keys are
 * read.
 */
using Newtonsoft.Json;

namespace FendaRex.Elnovia.Models
{
    public class ClaimConfiguration
    {
        [JsonProperty("id")]
        public string Id { get; set; }

        [JsonProperty("productMasterId")]
        public string ProductMasterId { get; set; }

        [JsonProperty("resolvingAudienceId")]
        public string ResolvingAudienceId { get; set; }

        [JsonProperty("daysAllowedToClaimSale")]
        public long DaysAllowedToClaimSale { get; set; }

        [JsonProperty("daysAllowedToChallengeClaim")]
        public long DaysAllowedToChallengeClaim { get; set; }

        [JsonProperty("daysAllowedToResolveClaim")]
        public long DaysAllowedToResolveClaim { get; set; }

        [JsonProperty("instructions")]
        public Instruction[] Instructions { get; set; }

        [JsonProperty("includedColumns")]
        public string IncludedColumns { get; set; }

        [JsonProperty("name")]
        public string Name { get; set; }

        /// <summary>
        /// Bound to the key exactly as written in the attribute; when that key is absent from the
        /// body the value stays false.
        /// </summary>
        [JsonProperty("cliamRequiresInvoiceUpload")]
        public bool cliamRequiresInvoiceUpload { get; set; }

        [JsonProperty("maxNoOfFiles")]
        public int maxNoOfFiles { get; set; }

        [JsonProperty("fileTypes")]
        public string fileTypes { get; set; }

        [JsonProperty("maxFileSize")]
        public double maxFileSize { get; set; }

        [JsonProperty("fileSizeMetrics")]
        public string fileSizeMetrics { get; set; }
    }

    public class Instruction
    {
        [JsonProperty("id")]
        public string Id { get; set; }

        [JsonProperty("culture")]
        public string Culture { get; set; }

        [JsonProperty("instruction")]
        public string InstructionContent { get; set; }

        /// <summary>
        /// Title is typed object, so it accepts a string, number, nested object or null from the
        /// JSON without a fixed shape.
        /// </summary>
        [JsonProperty("title")]
        public object Title { get; set; }
    }
}
