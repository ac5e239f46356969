using Newtonsoft.Json;

namespace GalsaNia.Quatatia.ValueObjects
{
    public class VOMaterialSupplierRespawnInfo
    {
        [JsonProperty("material_supplier_id")]
        public string MaterialSupplierId;

        /// <summary>
        /// Seconds until a harvested supplier respawns.
        /// </summary>
        [JsonProperty("charge_time")]
        public int ChargeTime;
    }
}
