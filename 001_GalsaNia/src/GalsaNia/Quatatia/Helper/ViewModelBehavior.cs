using UnityEngine;

namespace GalsaNia.Quatatia.Helper
{
    /// <summary>
    /// Base of the views that show one value object.
    /// </summary>
    public abstract class ViewModelBehavior : MonoBehaviour
    {
    }
}
