namespace GalsaNia.Core.Game.Input
{
    /// <summary>
    /// A way the player's input is handled for a while (placing, picking a target); the input
    /// manager starts it and ends it by cancelling or committing.
    /// </summary>
    public interface IInputMode
    {
        void Start();
        void Cancel();
        void Commit();
    }
}
