/*
 * Deserializes a goal quest page body: the promotion with its dates, reward list, achievement and
 * baseline settings, plus a minimum qualifier kept as an untyped object.
 */
using System;
using System.Collections.Generic;
using Newtonsoft.Json;

namespace FendaRex.Elnovia.Models
{
    public class GoalQuestPromotion
    {
        [JsonProperty("displayName")]
        public string DisplayName { get; set; }

        [JsonProperty("canChooseReward")]
        public bool CanChooseReward { get; set; }

        [JsonProperty("showDetailedRewards")]
        public bool ShowDetailedRewards { get; set; }

        /// <summary>
        /// These are DateTime, not DateTimeOffset as in ArticleDetailResponse, so no offset value
        /// is stored alongside each date.
        /// </summary>
        [JsonProperty("promotionStartDate")]
        public DateTime PromotionStartDate { get; set; }

        [JsonProperty("promotionEndDate")]
        public DateTime PromotionEndDate { get; set; }

        [JsonProperty("goalSelectionStartDate")]
        public DateTime GoalSelectionStartDate { get; set; }

        [JsonProperty("goalSelectionEndDate")]
        public DateTime GoalSelectionEndDate { get; set; }

        [JsonProperty("rewards")]
        public IList<Reward> Rewards { get; set; }

        [JsonProperty("achievement")]
        public int Achievement { get; set; }

        [JsonProperty("lastUpdated")]
        public DateTime LastUpdated { get; set; }

        [JsonProperty("htmlContent")]
        public string HtmlContent { get; set; }

        [JsonProperty("includeBaseline")]
        public bool IncludeBaseline { get; set; }

        /// <summary>
        /// Baseline is read whatever IncludeBaseline says; the flag and the value are stored
        /// independently.
        /// </summary>
        [JsonProperty("baseline")]
        public double Baseline { get; set; }

        [JsonProperty("enableMinimumQualifier")]
        public bool EnableMinimumQualifier { get; set; }

        /// <summary>
        /// MinimumQualifierId and GoalQuestPageResponse.MinimumQualifier are typed object, so any
        /// JSON value including null is accepted and readers must check its runtime type before
        /// use.
        /// </summary>
        [JsonProperty("minimumQualifierId")]
        public object MinimumQualifierId { get; set; }
    }

    public class GoalQuestPageResponse
    {
        [JsonProperty("goalQuestPromotion")]
        public GoalQuestPromotion GoalQuestPromotion { get; set; }

        [JsonProperty("minimumQualifier")]
        public object MinimumQualifier { get; set; }
    }
}
