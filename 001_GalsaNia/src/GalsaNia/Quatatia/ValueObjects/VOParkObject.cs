using GalsaNia.Quatatia.Modules.Mongo;
using Newtonsoft.Json;

namespace GalsaNia.Quatatia.ValueObjects
{
    /// <summary>
    /// An object placed in a park, as the server sends it.
    /// </summary>
    public class VOParkObject
    {
        [JsonProperty("_id")]
        public MongoId id;
        public int cell_x;
        public int cell_y;

        [JsonProperty("rotation")]
        public float Rotation;

        [JsonProperty("scale")]
        public float Scale = 1;
    }
}
