using System.Collections.Generic;
using GalsaNia.Quatatia.Helper;
using GalsaNia.Quatatia.Modules.Rewards;
using Newtonsoft.Json;

namespace GalsaNia.Quatatia.Modules.Decoration.VO
{
    /// <summary>
    /// The server's answer to creating a decoration: its charge state.
    /// </summary>
    public class CreateDecorationResult
    {
        [JsonProperty("next_charge_time")]
        public EpochTime NextChargeTime;

        [JsonProperty("next_rewards")]
        public List<VOReward> NextRewards;

        [JsonProperty("times_used")]
        public int TimesUsed;
    }
}
