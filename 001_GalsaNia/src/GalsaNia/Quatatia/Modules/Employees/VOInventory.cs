using System.Collections.Generic;
using GalsaNia.Quatatia.Modules.Mongo;
using Newtonsoft.Json;

namespace GalsaNia.Quatatia.Modules.Employees
{
    /// <summary>
    /// An employee's inventory: its slots in order.
    /// </summary>
    public class VOInventory
    {
        [JsonProperty("_id")]
        public MongoId Id;

        [JsonProperty("slots")]
        public List<VOInventorySlot> Slots = new List<VOInventorySlot>();
    }
}
