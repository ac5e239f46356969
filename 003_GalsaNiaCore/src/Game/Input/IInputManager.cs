namespace GalsaNia.Core.Game.Input
{
    public interface IInputManager
    {
        /// <summary>
        /// Cancels the running mode, if any, and starts the new one.
        /// </summary>
        void StartInputMode(IInputMode mode);

        /// <summary>
        /// Ends the running mode as cancelled.
        /// </summary>
        void StopInputMode();

        /// <summary>
        /// Ends the running mode by cancelling or committing it; does nothing when none runs.
        /// </summary>
        void StopInputMode(InputModeStop stop);
    }
}
