using GalsaNia.Core.Game;

namespace GalsaNia.Quatatia.Input
{
    /// <summary>
    /// An input mode that can be told the cell its entity starts from.
    /// </summary>
    public interface IStartPositionInputMode
    {
        Cell StartPosition { set; }
    }
}
