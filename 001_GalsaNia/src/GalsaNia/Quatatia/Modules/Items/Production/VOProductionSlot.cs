using GalsaNia.Quatatia.Modules.Mongo;
using Newtonsoft.Json;

namespace GalsaNia.Quatatia.Modules.Items.Production
{
    /// <summary>
    /// One production slot of a building, as the server sends it.
    /// </summary>
    public class VOProductionSlot
    {
        [JsonProperty("_id")]
        public MongoId Id;
    }
}
