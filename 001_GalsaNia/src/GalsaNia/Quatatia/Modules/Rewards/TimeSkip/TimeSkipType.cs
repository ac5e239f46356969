namespace GalsaNia.Quatatia.Modules.Rewards.TimeSkip
{
    /// <summary>
    /// What a time skip shortens; None for a skip type the game does not know.
    /// </summary>
    public enum TimeSkipType
    {
        None = 0,
        BabyBirth
    }
}
