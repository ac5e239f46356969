/*
 * A product template read from the server's JSON; its name and description come from localization
 * keys built from the id.
 */
using GalsaNia.Quatatia.Modules.Mongo;
using GalsaNia.Quatatia.Services;
using Newtonsoft.Json;

namespace GalsaNia.Quatatia.Modules.Items.Products
{
    public class VOProductTemplate : IProductTemplate
    {
        [JsonProperty("_id")]
        public MongoId Id { get; set; }

        [JsonProperty("price")]
        public int Price { get; set; }

        [JsonProperty("evo_level")]
        public int EvoLevel { get; set; }

        public string Translation
        {
            // The id is joined through MongoId.ToString, so an id with text 7 looks up
            // "product_7_name".
            get { return Loca.Get("product_" + Id + "_name"); }
        }

        public string DescriptionTranslation
        {
            get { return Loca.Get("product_" + Id + "_description"); }
        }
    }
}
