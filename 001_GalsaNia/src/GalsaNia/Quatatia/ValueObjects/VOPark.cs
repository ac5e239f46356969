using System.Collections.Generic;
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
        public Dictionary<string, VOParkObjectTemplate> Templates = new Dictionary<string, VOParkObjectTemplate>();

        [JsonProperty("buildings")]
        public List<VOBuilding> Buildings = new List<VOBuilding>();

        [JsonProperty("creatures")]
        public List<VOCreature> Creatures = new List<VOCreature>();

        [JsonProperty("employees")]
        public List<VOEmployee> Employees = new List<VOEmployee>();

        IEnumerable<string> IPark.UnlockedExtensions
        {
            get { return UnlockedExtensions; }
        }
    }
}
