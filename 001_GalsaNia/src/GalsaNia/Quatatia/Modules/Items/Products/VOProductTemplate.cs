using GalsaNia.Quatatia.Modules.Mongo;
using Newtonsoft.Json;

namespace GalsaNia.Quatatia.Modules.Items.Products
{
    public class VOProductTemplate : IProductTemplate
    {
        [JsonProperty("_id")]
        public MongoId Id { get; set; }

        [JsonProperty("price")]
        public int Price { get; set; }
    }
}
