namespace GalsaNia.Core.Game.Input
{
    /// <summary>
    /// How an input mode ends.
    /// </summary>
    public enum InputModeStop
    {
        Cancelled,
        Committed
    }
}
