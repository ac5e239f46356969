using Newtonsoft.Json;

namespace GalsaNia.Quatatia.Modules.Upgrades
{
    /// <summary>
    /// One upgrade of a building, as its template lists it: the stage it leads to.
    /// </summary>
    public class VOUpgrade
    {
        [JsonProperty("upgrade_stage")]
        public int UpgradeStage { get; set; }
    }
}
