namespace GalsaNia.Quatatia.Modules.EvoLevel
{
    public interface IEvoLevelProvider
    {
        /// <summary>
        /// The player's current evo level.
        /// </summary>
        IEvoLevel EvoLevel { get; }
    }
}
