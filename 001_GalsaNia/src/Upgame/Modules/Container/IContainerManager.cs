using GalsaNia.Quatatia.Modules.Decoration;
using GalsaNia.Quatatia.Modules.Decoration.VO;

namespace Upgame.Modules.Container
{
    public interface IContainerManager
    {
        /// <summary>
        /// The cave's copy of the decoration (same id); null when the cave has none or deco is null.
        /// </summary>
        VODecoration DecoInCave(DecorationDataProvider deco);
    }
}
