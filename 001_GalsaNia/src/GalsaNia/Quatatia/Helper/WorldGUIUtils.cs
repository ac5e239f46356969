using UnityEngine;

namespace GalsaNia.Quatatia.Helper
{
    public static class WorldGUIUtils
    {
        /// <summary>
        /// The position in the screen-space UI layer at uiRootPath over which the main camera shows
        /// the world position.
        /// </summary>
        public static Vector2 World2UIPosition(Vector3 worldPosition, string uiRootPath)
        {
            return Camera.main.WorldToScreenPoint(worldPosition) - GameObject.Find(uiRootPath).transform.position;
        }
    }
}
