namespace GalsaNia.Core.Game.Input
{
    /// <summary>
    /// A way the player's input is read for a while (placing, choosing a target, ...); the input
    /// manager starts it and ends it by Cancel or Commit.
    /// </summary>
    public interface IInputMode
    {
        void Start();

        void Cancel();

        void Commit();
    }
}
