using UnityEngine;

namespace GalsaNia.Quatatia.Modules.Extension.Scripts
{
    /// <summary>
    /// The info panel of a charged extension shrine (a prefab; opened through ShowIngameInfoMessage).
    /// </summary>
    public class ExtensionIngameInfo : MonoBehaviour
    {
    }
}
