using GalsaNia.Quatatia.Modules.Mongo;
using Newtonsoft.Json;

namespace GalsaNia.Quatatia.ValueObjects
{
    /// <summary>
    /// The template of a park object: its id and footprint in cells.
    /// </summary>
    public class VOParkObjectTemplate
    {
        [JsonProperty("_id")]
        public MongoId id;
        public int width = 1;
        public int height = 1;
    }
}
