using Newtonsoft.Json;

namespace GalsaNia.Quatatia.Modules.StoryTasks
{
    /// <summary>
    /// The story task of one epoch; Id is the epoch's number.
    /// </summary>
    public class VOStoryTask
    {
        [JsonProperty("_id")]
        public int Id { get; set; }

        [JsonProperty("icon")]
        public string Icon { get; set; }
    }
}
