using GalsaNia.Core.Messages;

namespace GalsaNia.Quatatia.Modules.Hints
{
    /// <summary>
    /// Asks the hint layer to hide the hint with the id.
    /// </summary>
    public class HideHintMessage : MessageBase
    {
        public HideHintMessage(object sender, string hintId, bool animate) : base(sender)
        {
            HintId = hintId;
            Animate = animate;
        }

        public string HintId { get; private set; }
        public bool Animate { get; private set; }
    }
}
