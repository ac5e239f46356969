/*
 * Evo level record whose level number lives in its MongoId: Level parses the id value as an int
 * and writes back through a cast, alongside a JSON-mapped population limit.
 */
using GalsaNia.Quatatia.Modules.Mongo;
using Newtonsoft.Json;

namespace GalsaNia.Quatatia.Modules.EvoLevel
{
    public class VOEvoLevel : IEvoLevel
    {
        MongoId __id;

        public int Level
        {
            get { return int.Parse(this.__id.Value); }
            set { this.__id = (MongoId)value; }
        }
        
        public MongoId _id
        {
            get { return __id; }
            set { __id = value; }
        }

        [JsonProperty("population_limit")]
        public int PopulationLimit { get; set; }
    }
}
