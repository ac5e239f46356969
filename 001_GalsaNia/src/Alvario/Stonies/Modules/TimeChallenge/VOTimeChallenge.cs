using Newtonsoft.Json;
using Newtonsoft.Json.Converters;

namespace Alvario.Stonies.Modules.TimeChallenge
{
    /// <summary>
    /// A time challenge of an event, as the server sends it.
    /// </summary>
    public class VOTimeChallenge
    {
        public enum TimeChallengeState
        {
            Running,
            Expired,
            Finished
        }

        [JsonProperty("event_id")]
        public string EventId { get; set; }

        [JsonProperty("state"), JsonConverter(typeof(StringEnumConverter))]
        public TimeChallengeState State { get; set; }

        /// <summary>
        /// Seconds left when the challenge arrived.
        /// </summary>
        [JsonProperty("remaining_time")]
        public float RemainingTime { get; set; }

        /// <summary>
        /// Time.realtimeSinceStartup when the challenge arrived.
        /// </summary>
        [JsonIgnore]
        public float TimeOfCreation { get; set; }
    }
}
