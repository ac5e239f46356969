using GalsaNia.Core.Messages;

namespace GalsaNia.Core.Game.Input
{
    /// <summary>
    /// Asks the camera to move to the cell.
    /// </summary>
    public class FocusMessage : MessageBase
    {
        public FocusMessage(Cell cell, object sender, bool instant = false) : base(sender)
        {
            Cell = cell;
            Instant = instant;
        }

        public Cell Cell { get; private set; }
        public bool Instant { get; private set; }
    }
}
