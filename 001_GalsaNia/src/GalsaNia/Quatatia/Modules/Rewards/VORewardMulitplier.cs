/*
 * JSON shape of a reward multiplier offer: an id, a factor, a price, an evolution-level range, and
 * a start date with a duration.
 */
using System;
using GalsaNia.Quatatia.Helper;
using Newtonsoft.Json;

namespace GalsaNia.Quatatia.Modules.Rewards
{
    [Serializable]
    public class VORewardMulitplier
    {
        #region serialized properties

        [JsonProperty("_id")]
        public string Id { get; set; }
        [JsonProperty("factor")]
        public float Factor { get; set; }
        [JsonProperty("price")]
        public int Price { get; set; }
        [JsonProperty("min_evolevel")]
        public int MinEvolevel { get; set; }
        [JsonProperty("max_evolevel")]
        public int MaxEvolevel { get; set; }
        /// <summary>
        /// The start date is read into an EpochTime through CompletionTimeConverter.
        /// </summary>
        [JsonProperty("start_date"), JsonConverter(typeof(CompletionTimeConverter))]
        public EpochTime StartDate { get; set; }
        [JsonProperty("duration")]
        public int Duration { get; set; }

        #endregion
    }
}
