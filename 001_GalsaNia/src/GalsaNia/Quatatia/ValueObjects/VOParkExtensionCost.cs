/*
 * One item of a park extension's price, a product id and a quantity. Product is not read from JSON
 * and is left for code to set.
 */
using GalsaNia.Quatatia.Modules.Items.Products;
using Newtonsoft.Json;

namespace GalsaNia.Quatatia.ValueObjects
{
    public class VOParkExtensionCost
    {
        [JsonProperty("product_id")]
        public string ProductId;

        [JsonProperty("quantity")]
        public int Quantity;

        [JsonIgnore]
        public IProductTemplate Product { get; set; }
    }
}
