using System.Collections.Generic;
using GalsaNia.Quatatia.Modules.Items.Equipment;
using GalsaNia.Quatatia.Modules.Items.Products;
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;

namespace GalsaNia.Quatatia.Modules.Employees
{
    /// <summary>
    /// A slot of an inventory: it takes items of its categories, or any item when it has none, and
    /// holds its equipment, if any.
    /// </summary>
    public class VOInventorySlot
    {
        [JsonProperty("locked")]
        public bool Locked;

        [JsonProperty("categories", ItemConverterType = typeof(StringEnumConverter))]
        public List<ProductCategory> Categories = new List<ProductCategory>();

        [JsonProperty("equipment")]
        public VOEquipment Equipment;
    }
}
