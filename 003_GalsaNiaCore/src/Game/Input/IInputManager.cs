namespace GalsaNia.Core.Game.Input
{
    public interface IInputManager
    {
        /// <summary>
        /// Cancels the running mode, if any, and starts the given one.
        /// </summary>
        void StartInputMode(IInputMode mode);

        /// <summary>
        /// Ends the running mode as cancelled.
        /// </summary>
        void StopInputMode();

        /// <summary>
        /// Ends the running mode as given; does nothing when no mode runs.
        /// </summary>
        void StopInputMode(InputModeStop stop);
    }
}
