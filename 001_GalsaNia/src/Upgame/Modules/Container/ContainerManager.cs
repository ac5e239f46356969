using GalsaNia.Quatatia.Modules.Decoration;
using GalsaNia.Quatatia.Modules.Decoration.VO;
using GalsaNia.Quatatia.Park;

namespace Upgame.Modules.Container
{
    /// <summary>
    /// The cave of the player's own park, where decorations are kept out of the park.
    /// </summary>
    public class ContainerManager : IContainerManager
    {
        private readonly IInstanceManager _instanceManager;

        public ContainerManager(IInstanceManager instanceManager)
        {
            _instanceManager = instanceManager;
        }

        public VODecoration DecoInCave(DecorationDataProvider deco)
        {
            if (deco == null)
                return null;
            return _instanceManager.Own.ParkManager.ParkData.Cave.Find(each => each.id == deco.Data.id);
        }
    }
}
