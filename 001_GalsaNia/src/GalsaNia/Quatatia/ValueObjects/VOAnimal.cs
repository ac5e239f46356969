using Newtonsoft.Json;

namespace GalsaNia.Quatatia.ValueObjects
{
    public class VOAnimal : VOParkObject
    {
        public string animal_id;

        /// <summary>
        /// True while the animal lives inside an enclosure.
        /// </summary>
        [JsonProperty("in_enclosure")]
        public bool InEnclosure;
    }
}
