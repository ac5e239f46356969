using System.Collections.Generic;
using GalsaNia.Core.Game.Entities;
using GalsaNia.Quatatia.Park;

namespace GalsaNia.Quatatia.Modules.Upgrades
{
    /// <summary>
    /// The upgrades of a building: those its template lists and the one running now.
    /// </summary>
    public class UpgradeModule : IGameEntityModule
    {
        private readonly BuildingDataProvider _building;

        public UpgradeModule(BuildingDataProvider building)
        {
            _building = building;
        }

        public GameEntity Owner { get; set; }

        public IEnumerable<VOUpgrade> Templates
        {
            get { return _building.Template.Upgrades; }
        }

        /// <summary>
        /// The upgrade to the next stage while one runs (until it is finished); otherwise null.
        /// </summary>
        public VOUpgrade GetCurrentUpgrade()
        {
            if (_building.Data.upgrade_finish_time == null)
                return null;
            return _building.Template.Upgrades.Find(each => each.UpgradeStage == _building.Data.UpgradeStage + 1);
        }
    }
}
