using System;
using UnityEngine;

namespace GalsaNia.Quatatia.Helper
{
    /// <summary>
    /// A list in a panel (set in the prefab): the item prefab and the container the items go in.
    /// </summary>
    [Serializable]
    public class ListConfig
    {
        public GameObject ItemPrefab;
        public Transform Container;
    }
}
