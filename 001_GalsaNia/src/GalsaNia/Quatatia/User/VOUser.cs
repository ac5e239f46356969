using Newtonsoft.Json;

namespace GalsaNia.Quatatia.User
{
    /// <summary>
    /// The player, as the server sends it.
    /// </summary>
    public class VOUser
    {
        [JsonProperty("evo_level")]
        public int EvoLevel { get; set; }
    }
}
