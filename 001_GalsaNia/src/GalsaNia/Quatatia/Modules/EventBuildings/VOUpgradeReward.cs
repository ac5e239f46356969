/*
 * JSON-mapped upgrade reward entry for an event building: the stage it applies to, its charge time
 * and the rewards it may grant.
 */
using GalsaNia.Quatatia.Modules.Rewards;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;

namespace GalsaNia.Quatatia.Modules.EventBuildings
{
  [Serializable]
  public class VOUpgradeReward
  {
    [JsonProperty("upgrade_stage")]
    public int UpgradeStage { get; set; }

    [JsonProperty("charge_time")]
    public int ChargeTime { get; set; }

    [JsonProperty("possible_rewards")]
    public List<VOReward> PossibleRewards { get; set; }
  }
}
