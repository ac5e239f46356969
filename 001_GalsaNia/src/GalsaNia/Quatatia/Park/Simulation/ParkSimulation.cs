using System.Linq;
using GalsaNia.Core.Application;

namespace GalsaNia.Quatatia.Park.Simulation
{
    /// <summary>
    /// Ticks the simulation of the shown park: every frame each entity module that listens gets
    /// UpdateSimulation.
    /// </summary>
    public class ParkSimulation : IUpdatable
    {
        private readonly IInstanceManager _instanceManager;

        public ParkSimulation(IInstanceManager instanceManager)
        {
            _instanceManager = instanceManager;
        }

        public bool TimedUpdate(float dtime)
        {
            foreach (var entity in _instanceManager.Current.EntityManager.GetEntities().ToArray())
                foreach (var listener in entity.GetModules<ISimulationListener>().ToArray())
                    listener.UpdateSimulation();
            return true;
        }
    }
}
