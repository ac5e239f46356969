/*
 * Task progress that reads 1 when the own park data has a building with the id whose charged flag
 * is set, and 0 otherwise.
 */
using System.Linq;
using GalsaNia.Quatatia.Modules.Tasks;
using GalsaNia.Quatatia.Park;

namespace GalsaNia.Quatatia.Modules.Extension.Tasks
{
    /// <summary>
    /// 1 once the building is charged.
    /// </summary>
    public class ChargedProgress : ITaskProgress
    {
        private readonly IParkManager _parkManager;
        private readonly string _objectId;

        public ChargedProgress(IParkManager parkManager, string objectId)
        {
            _parkManager = parkManager;
            _objectId = objectId;
        }

        public float Count
        {
            // The value is computed on every read. An unknown id gives 0, not an error.
            get { return _parkManager.ParkData.Buildings.Any(each => each.id == _objectId && each.charged) ? 1 : 0; }
        }
    }
}
