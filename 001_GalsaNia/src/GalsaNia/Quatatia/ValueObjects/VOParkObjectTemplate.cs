using System.Collections.Generic;
using GalsaNia.Quatatia.Modules.Mongo;
using Newtonsoft.Json;

namespace GalsaNia.Quatatia.ValueObjects
{
    /// <summary>
    /// The template of a park object: its id and footprint in cells.
    /// </summary>
    public class VOParkObjectTemplate
    {
        [JsonProperty("_id")]
        public MongoId id;
        public int width = 1;
        public int height = 1;

        /// <summary>
        /// Per evo level, the areas [x, y, width, height] the object may be placed in; null when
        /// it may go anywhere.
        /// </summary>
        public Dictionary<int, List<int[]>> valid_placement_cells;
    }
}
