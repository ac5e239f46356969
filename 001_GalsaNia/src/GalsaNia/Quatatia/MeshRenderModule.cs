using GalsaNia.Core.Game.Entities;
using GalsaNia.Core.Game.Entities.Modules;
using UnityEngine;

namespace GalsaNia.Quatatia
{
    /// <summary>
    /// Renders an entity with a 3-D prefab: a holder object placed at the entity's cell, with the
    /// prefab instance as its child.
    /// </summary>
    public class MeshRenderModule : IRenderModule
    {
        private readonly GameObject _holder;

        public MeshRenderModule(string prefabName)
        {
            _holder = new GameObject(prefabName);
            PrefabInstance = Object.Instantiate(Resources.Load<GameObject>("Prefabs/" + prefabName), _holder.transform, false);
        }

        public GameObject PrefabInstance { get; private set; }

        public GameEntity Owner { get; set; }

        public string Layer { get; set; }

        /// <summary>
        /// The visual state of the prefab ("charged", "free", ...).
        /// </summary>
        public string State { get; set; }

        /// <summary>
        /// Moves the holder to the entity's cell, rotation and scale.
        /// </summary>
        public void Refresh()
        {
            var spatial = Owner.Spatial;
            _holder.transform.position = new Vector3(spatial.Cell.X, 0, spatial.Cell.Y);
            _holder.transform.rotation = Quaternion.Euler(0, spatial.Rotation, 0);
            _holder.transform.localScale = Vector3.one * spatial.Scale;
        }
    }
}
