namespace GalsaNia.Quatatia.Park.Simulation
{
    /// <summary>
    /// The state of a park that the simulation catches up with.
    /// </summary>
    public class ParkState
    {
    }
}
