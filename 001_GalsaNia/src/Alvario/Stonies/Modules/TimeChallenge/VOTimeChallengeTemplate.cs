using Newtonsoft.Json;

namespace Alvario.Stonies.Modules.TimeChallenge
{
    /// <summary>
    /// The template of an event's time challenge, as the server sends it; Type names the kind of
    /// challenge.
    /// </summary>
    public class VOTimeChallengeTemplate
    {
        public const string TYPE_UPGRADE_BUILDING = "upgrade_building";

        [JsonProperty("event_id")]
        public string EventId { get; set; }

        [JsonProperty("type")]
        public string Type { get; set; }
    }
}
