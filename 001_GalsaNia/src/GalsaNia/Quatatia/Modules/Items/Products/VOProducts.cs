using System.Collections.Generic;
using Newtonsoft.Json;

namespace GalsaNia.Quatatia.Modules.Items.Products
{
    /// <summary>
    /// The product templates and the player's amounts, as the server sends them.
    /// </summary>
    public class VOProducts
    {
        [JsonProperty("templates")]
        public List<VOProductTemplate> Templates = new List<VOProductTemplate>();

        [JsonProperty("amounts")]
        public Dictionary<string, int> Amounts = new Dictionary<string, int>();

        /// <summary>
        /// How much of each product the warehouse holds.
        /// </summary>
        [JsonProperty("warehouse_capacity")]
        public int WarehouseCapacity;
    }
}
