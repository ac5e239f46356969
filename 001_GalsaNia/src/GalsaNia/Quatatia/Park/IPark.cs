using System.Collections.Generic;

namespace GalsaNia.Quatatia.Park
{
    public interface IPark
    {
        /// <summary>
        /// The ids of the bought extensions.
        /// </summary>
        IEnumerable<string> UnlockedExtensions { get; }
    }
}
