namespace GalsaNia.Quatatia.Park.Simulation
{
    /// <summary>
    /// An entity module the park's simulation drives.
    /// </summary>
    public interface ISimulationListener
    {
        /// <summary>
        /// Catches up with the park's state.
        /// </summary>
        void AdvanceSimulation(ParkState state);

        /// <summary>
        /// Called on every simulation tick.
        /// </summary>
        void UpdateSimulation();
    }
}
