using System.Collections.Generic;
using GalsaNia.Quatatia.Modules.Extension;
using GalsaNia.Quatatia.Modules.Mongo;
using Newtonsoft.Json;

namespace GalsaNia.Quatatia.ValueObjects
{
    /// <summary>
    /// A park extension as the server sends it: the evo level it needs, the energy that charges
    /// its shrine, its price and the supplier respawn settings while it is the highest one owned.
    /// </summary>
    public class VOParkExtension : IParkExtension
    {
        public MongoId _id;

        [JsonIgnore]
        public MongoId id
        {
            get { return _id; }
        }

        [JsonProperty("evo_level")]
        public int EvoLevel { get; set; }

        [JsonProperty("energy_cost")]
        public int EnergyCost { get; set; }

        [JsonProperty("cost")]
        public List<VOParkExtensionCost> Cost { get; set; }

        [JsonProperty("respawn_infos")]
        public List<VOMaterialSupplierRespawnInfo> RespawnInfos { get; set; }
    }
}
