using GalsaNia.Quatatia.ValueObjects;

namespace GalsaNia.Quatatia.Park
{
    public interface IParkManager
    {
        /// <summary>
        /// Null until the park has arrived from the server.
        /// </summary>
        VOPark ParkData { get; }
    }
}
