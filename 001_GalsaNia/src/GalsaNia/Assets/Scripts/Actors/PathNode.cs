/*
 * Holds one world position that a path leads through and measures straight-line distances to it.
 */
using UnityEngine;

namespace GalsaNia.Assets.Scripts.Actors
{
    /// <summary>
    /// A point of a Path.
    /// </summary>
    public class PathNode : IPathNode
    {
        public PathNode(Vector3 targetPosition)
        {
            TargetPosition = targetPosition;
        }

        public Vector3 TargetPosition { get; set; }

        /// <summary>
        /// For target (0,0,0) and pos (3,0,4) it returns 5.
        /// </summary>
        public float Distance(Vector3 pos)
        {
            return Vector3.Distance(TargetPosition, pos);
        }
    }
}
