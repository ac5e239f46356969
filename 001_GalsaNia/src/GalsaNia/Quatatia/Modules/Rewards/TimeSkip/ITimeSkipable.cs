using System.Collections.Generic;

namespace GalsaNia.Quatatia.Modules.Rewards.TimeSkip
{
    /// <summary>
    /// An entity module whose waiting time a time skip can end.
    /// </summary>
    public interface ITimeSkipable
    {
        IEnumerable<TimeSkipType> ValidTimeSkipTypes { get; }

        /// <summary>
        /// Whether there is a wait now that a skip would end.
        /// </summary>
        bool TimeSkipUsable();

        /// <summary>
        /// Ends the wait now.
        /// </summary>
        void UseTimeSkip();
    }
}
