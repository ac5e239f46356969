using System.Collections.Generic;
using GalsaNia.Quatatia.Helper;
using GalsaNia.Quatatia.Modules.EventBuildings;
using GalsaNia.Quatatia.Modules.Items.Production;
using Newtonsoft.Json;

namespace GalsaNia.Quatatia.ValueObjects
{
    public class VOBuilding : VOParkObject
    {
        public string building_id;
        public bool charged;
        public string extension_id;
        public List<VOProductionSlot> production_slots = new List<VOProductionSlot>();

        /// <summary>
        /// Zero-based: a new building is at stage 0.
        /// </summary>
        [JsonProperty("upgrade_stage")]
        public int UpgradeStage;

        /// <summary>
        /// When the running upgrade is done; null while no upgrade runs.
        /// </summary>
        public EpochTime upgrade_finish_time;

        /// <summary>
        /// The event state of an event building; null for other buildings.
        /// </summary>
        [JsonProperty("event_building_slot")]
        public EventBuildingSlot EventBuildingSlot;

        /// <summary>
        /// When the next baby is born in the building; null where none is on its way.
        /// </summary>
        public EpochTime next_birth_time;
    }
}
