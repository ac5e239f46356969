using Newtonsoft.Json;

namespace GalsaNia.Quatatia.Modules.Items.Equipment
{
    /// <summary>
    /// A piece of equipment as the server sends it; the park loading gives it its template.
    /// </summary>
    public class VOEquipment : IEquipment
    {
        [JsonProperty("product_id")]
        public string ProductId { get; set; }

        [JsonIgnore]
        public IEquipmentTemplate Template { get; set; }
    }
}
