using UnityEngine;

namespace GalsaNia.Quatatia.Helper
{
    public static class IconUtils
    {
        /// <summary>
        /// The icon sprite at icons/&lt;path&gt; (a blank placeholder named after it; there is no art).
        /// </summary>
        public static Sprite GetIcon(string path)
        {
            return Resources.Load<Sprite>("icons/" + path);
        }
    }
}
