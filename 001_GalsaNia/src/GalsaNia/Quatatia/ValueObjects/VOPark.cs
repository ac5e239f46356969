using System.Collections.Generic;
using GalsaNia.Quatatia.Modules.Decoration.VO;
using GalsaNia.Quatatia.Park;
using Newtonsoft.Json;

namespace GalsaNia.Quatatia.ValueObjects
{
    /// <summary>
    /// A park as the server sends it: the bought extensions, the supplier respawn times, the
    /// cells nothing may be placed on, the object templates and the placed objects.
    /// </summary>
    public class VOPark : IPark
    {
        [JsonProperty("unlocked_extensions")]
        public List<string> UnlockedExtensions = new List<string>();

        [JsonProperty("material_supplier_respawn_remainings")]
        public Dictionary<string, VOMaterialSupplierRespawnRemaining> MaterialSupplierRespawnRemainings = new Dictionary<string, VOMaterialSupplierRespawnRemaining>();

        [JsonProperty("blocked_cells")]
        public List<int[]> BlockedCells = new List<int[]>();

        [JsonProperty("templates")]
        public Dictionary<string, VOBuildingTemplate> Templates = new Dictionary<string, VOBuildingTemplate>();

        [JsonProperty("buildings")]
        public List<VOBuilding> Buildings = new List<VOBuilding>();

        /// <summary>
        /// The decorations the player keeps in the cave instead of the park.
        /// </summary>
        [JsonProperty("cave")]
        public List<VODecoration> Cave = new List<VODecoration>();

        [JsonProperty("material_suppliers")]
        public List<VOMaterialSupplier> MaterialSuppliers = new List<VOMaterialSupplier>();

        [JsonProperty("animals")]
        public List<VOAnimal> Animals = new List<VOAnimal>();

        [JsonProperty("pets")]
        public List<VOPet> Pets = new List<VOPet>();

        [JsonProperty("creatures")]
        public List<VOCreature> Creatures = new List<VOCreature>();

        [JsonProperty("employees")]
        public List<VOEmployee> Employees = new List<VOEmployee>();

        [JsonProperty("timeskip_templates")]
        public Dictionary<string, VOTimeSkipDecoTemplate> TimeSkipTemplates = new Dictionary<string, VOTimeSkipDecoTemplate>();

        [JsonProperty("timeskip_decorations")]
        public List<VODecoration> TimeSkipDecorations = new List<VODecoration>();

        IEnumerable<string> IPark.UnlockedExtensions
        {
            get { return UnlockedExtensions; }
        }
    }
}
