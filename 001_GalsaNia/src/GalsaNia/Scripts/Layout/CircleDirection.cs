using Algorithms;

namespace GalsaNia.Scripts.Layout
{
    /// <summary>
    /// Type of layout distribution/spreading
    /// </summary>
    public enum DistributionMode
    {
        Default,
        EvenOffset
    }

    /// <summary>
    /// CircleLayout Direction
    /// </summary>
    public enum CircleDirection
    {
        /// <summary>
        /// Counterclockwise is 0, so an unset field means counterclockwise.
        /// </summary>
        Counterclockwise,
        Clockwise
    }
}
