/*
 * Empty marker component; EventBuildingModule parents its sparkle effect under the first child
 * carrying it.
 */
using UnityEngine;

namespace GalsaNia.Quatatia.Modules.EventBuildings
{
  public class SparkleSpotComponent : MonoBehaviour
  {
  }
}
