using UnityEngine;

namespace GalsaNia.Quatatia.Modules.Upgrades
{
    /// <summary>
    /// The window for upgrading a building (a prefab; opened through Navigate with an
    /// UpgradeWindowAction).
    /// </summary>
    public class UpgradeWindow : MonoBehaviour
    {
    }
}
