using System.Collections.Generic;

namespace GalsaNia.Assets.Scripts.Actors
{
    /// <summary>
    /// The nodes an actor walks through in order; the last one is where it is going.
    /// </summary>
    public class Path : List<IPathNode>
    {
    }
}
