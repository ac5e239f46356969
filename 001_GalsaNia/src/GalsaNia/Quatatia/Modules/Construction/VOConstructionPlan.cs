using GalsaNia.Quatatia.Helper;
using UnityEngine;

namespace GalsaNia.Quatatia.Modules.Construction
{
    /// <summary>
    /// A construction plan, the blueprint of a park object.
    /// </summary>
    public class VOConstructionPlan
    {
        /// <summary>
        /// The plan's icon at constructions/&lt;plan id&gt;, or its large version.
        /// </summary>
        public static Sprite GetIcon(string constructionPlanId, bool large)
        {
            return IconUtils.GetIcon("constructions/" + constructionPlanId + (large ? "_large" : ""));
        }
    }
}
