using System.Collections.Generic;
using GalsaNia.Quatatia.Helper;
using GalsaNia.Quatatia.Modules.Rewards;
using GalsaNia.Quatatia.ValueObjects;

namespace GalsaNia.Quatatia.Modules.Decoration.VO
{
    /// <summary>
    /// A decoration, in the park or in the cave: when it can next be used, what it then gives and
    /// how often it was used.
    /// </summary>
    public class VODecoration : VOParkObject
    {
        public string decoration_id;
        public EpochTime next_charge_time { get; set; }
        public List<VOReward> next_rewards { get; set; }
        public int times_used { get; set; }
    }
}
