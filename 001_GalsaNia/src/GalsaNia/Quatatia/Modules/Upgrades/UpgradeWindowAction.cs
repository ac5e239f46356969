using GalsaNia.Quatatia.Park;

namespace GalsaNia.Quatatia.Modules.Upgrades
{
    /// <summary>
    /// What the upgrade window shows: the building, and whether for its finished upgrade rather
    /// than to start the next.
    /// </summary>
    public class UpgradeWindowAction
    {
        public UpgradeWindowAction(BuildingDataProvider building, bool upgradeFinished)
        {
            Building = building;
            UpgradeFinished = upgradeFinished;
        }

        public BuildingDataProvider Building { get; private set; }
        public bool UpgradeFinished { get; private set; }
    }
}
