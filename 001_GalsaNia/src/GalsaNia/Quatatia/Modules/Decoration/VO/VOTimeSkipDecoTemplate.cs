using System.Collections.Generic;
using GalsaNia.Quatatia.Modules.Rewards;
using GalsaNia.Quatatia.ValueObjects;
using Newtonsoft.Json;

namespace GalsaNia.Quatatia.Modules.Decoration.VO
{
    /// <summary>
    /// The template of a time-skip decoration: how often it can be used and the skip it gives.
    /// </summary>
    public class VOTimeSkipDecoTemplate : VOParkObjectTemplate
    {
        public string construction_plan_id;

        [JsonProperty("max_skips")]
        public int MaxSkips;

        [JsonProperty("possible_rewards")]
        public List<VOReward> PossibleRewards = new List<VOReward>();
    }
}
