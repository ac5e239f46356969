/*
 * The server's remaining respawn value for one material supplier.
 */
using Newtonsoft.Json;

namespace GalsaNia.Quatatia.ValueObjects
{
    public class VOMaterialSupplierRespawnRemaining
    {
        [JsonProperty("remaining")]
        public int Remaining { get; set; }
    }
}
