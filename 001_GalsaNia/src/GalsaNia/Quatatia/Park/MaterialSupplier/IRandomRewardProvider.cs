using System.Collections.Generic;
using GalsaNia.Quatatia.Helper;
using GalsaNia.Quatatia.Modules.Rewards;

namespace GalsaNia.Quatatia.Park.MaterialSupplier
{
    /// <summary>
    /// Park object data that gives rewards each time it is charged: when it is next charged, what
    /// it then gives and how often it was used.
    /// </summary>
    public interface IRandomRewardProvider
    {
        EpochTime next_charge_time { get; set; }
        List<VOReward> next_rewards { get; set; }
        int times_used { get; set; }
    }
}
