/*
 * A player's evo level, as IEvoLevelProvider returns it.
 */
namespace GalsaNia.Quatatia.Modules.EvoLevel
{
    public interface IEvoLevel
    {
        int Level { get; }
    }
}
