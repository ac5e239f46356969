/*
 * A view of one park that also records whether the park is the player's own. Its entity manager
 * and path network are read through the ParkManager on every access, so they always show what the
 * manager holds right now. That means PathNetwork is null until the manager's Load has run.
 */
using GalsaNia.Core.Game.Entities;
using GalsaNia.Quatatia.Modules.Paths;

namespace GalsaNia.Quatatia.Park
{
    public class ParkInstance : IParkInstance
    {
        private readonly ParkManager _parkManager;

        public ParkInstance(bool isOwn, ParkManager parkManager)
        {
            IsOwn = isOwn;
            _parkManager = parkManager;
        }

        public bool IsOwn { get; private set; }

        public IParkManager ParkManager
        {
            get { return _parkManager; }
        }

        public IEntityManager EntityManager
        {
            get { return _parkManager.EntityManager; }
        }

        public PathNetwork PathNetwork
        {
            get { return _parkManager.PathNetwork; }
        }
    }
}
