using GalsaNia.Core.Game.Input;

namespace GalsaNia.Quatatia.Input
{
    /// <summary>
    /// Runs one input mode at a time.
    /// </summary>
    public class InputManager : IInputManager
    {
        private IInputMode _current;

        public void StartInputMode(IInputMode mode)
        {
            StopInputMode(InputModeStop.Cancelled);
            _current = mode;
            mode.Start();
        }

        public void StopInputMode()
        {
            StopInputMode(InputModeStop.Cancelled);
        }

        /// <summary>
        /// The mode is no longer current when it is told, so a second stop from its handlers does
        /// nothing.
        /// </summary>
        public void StopInputMode(InputModeStop stop)
        {
            var mode = _current;
            if (mode == null)
                return;
            _current = null;
            if (stop == InputModeStop.Committed)
                mode.Commit();
            else
                mode.Cancel();
        }
    }
}
