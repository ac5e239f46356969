using System.Collections.Generic;
using GalsaNia.Core.Game.Entities;
using GalsaNia.Quatatia.Helper;
using GalsaNia.Quatatia.Modules.Rewards.TimeSkip;
using GalsaNia.Quatatia.ValueObjects;

namespace GalsaNia.Quatatia.Park.EntityModules
{
    /// <summary>
    /// A building where a baby is on its way; a baby-birth time skip lets it be born at once.
    /// </summary>
    public class BabyBirthModule : IGameEntityModule, ITimeSkipable
    {
        private readonly VOBuilding _data;

        public BabyBirthModule(VOBuilding data)
        {
            _data = data;
        }

        public GameEntity Owner { get; set; }

        public IEnumerable<TimeSkipType> ValidTimeSkipTypes
        {
            get { return new[] { TimeSkipType.BabyBirth }; }
        }

        /// <summary>
        /// Usable until the baby is born.
        /// </summary>
        public bool TimeSkipUsable()
        {
            return _data.next_birth_time != null && _data.next_birth_time.GetRemainingSeconds() > 0;
        }

        public void UseTimeSkip()
        {
            _data.next_birth_time = EpochTime.FromDelta(0);
        }
    }
}
