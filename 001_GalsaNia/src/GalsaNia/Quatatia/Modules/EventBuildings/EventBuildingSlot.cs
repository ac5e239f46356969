/*
 * Holds an event building's slot state: when it next charges, which rewards it then gives, how
 * often it was used, and its event id.
 */
using GalsaNia.Quatatia.Helper;
using GalsaNia.Quatatia.Modules.Rewards;
using GalsaNia.Quatatia.Park.MaterialSupplier;
using System.Collections.Generic;

namespace GalsaNia.Quatatia.Modules.EventBuildings
{
  public class EventBuildingSlot : IRandomRewardProvider
  {
    public EpochTime next_charge_time { get; set; }
    public List<VOReward> next_rewards { get; set; }
    public int times_used { get; set; }
    public string event_id { get; set; }  
  }
}
