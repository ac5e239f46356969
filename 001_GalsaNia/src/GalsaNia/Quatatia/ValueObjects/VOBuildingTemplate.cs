using System.Collections.Generic;
using GalsaNia.Quatatia.Modules.EventBuildings;
using GalsaNia.Quatatia.Modules.Upgrades;
using Newtonsoft.Json;

namespace GalsaNia.Quatatia.ValueObjects
{
    /// <summary>
    /// The template of a building: its construction plan, its upgrades and, for an event building,
    /// the event and the rewards of each stage.
    /// </summary>
    public class VOBuildingTemplate : VOParkObjectTemplate
    {
        public string construction_plan_id;

        [JsonProperty("event_id")]
        public string EventId;

        [JsonProperty("upgrades")]
        public List<VOUpgrade> Upgrades = new List<VOUpgrade>();

        [JsonProperty("upgrade_rewards")]
        public List<VOUpgradeReward> UpgradeRewards = new List<VOUpgradeReward>();
    }
}
