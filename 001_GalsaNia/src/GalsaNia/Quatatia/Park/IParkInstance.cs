using GalsaNia.Core.Game.Entities;
using GalsaNia.Quatatia.Modules.Paths;

namespace GalsaNia.Quatatia.Park
{
    /// <summary>
    /// A park that is loaded: the player's own or a friend's.
    /// </summary>
    public interface IParkInstance
    {
        bool IsOwn { get; }
        IParkManager ParkManager { get; }
        IEntityManager EntityManager { get; }
        PathNetwork PathNetwork { get; }
    }
}
