namespace GalsaNia.Core.Application
{
    /// <summary>
    /// Coarse order of service initialisation; higher values start first.
    /// </summary>
    public enum InitPriority
    {
        Lowest,
        Low,
        Normal,
        High,
        VeryHigh
    }
}
