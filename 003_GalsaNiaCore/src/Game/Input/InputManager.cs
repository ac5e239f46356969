namespace GalsaNia.Core.Game.Input
{
    /// <summary>
    /// Runs one input mode at a time.
    /// </summary>
    public class InputManager : IInputManager
    {
        private IInputMode _current;

        public void StartInputMode(IInputMode mode)
        {
            StopInputMode();
            _current = mode;
            mode.Start();
        }

        public void StopInputMode()
        {
            StopInputMode(InputModeStop.Cancelled);
        }

        public void StopInputMode(InputModeStop stop)
        {
            // Cleared first, so a mode that stops the input manager while ending is not ended twice.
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
