using GalsaNia.Core.Messages;

namespace GalsaNia.Quatatia.Modules.Error
{
    /// <summary>
    /// The game is ending (shut down or restarted after an error).
    /// </summary>
    public class TerminateGameMessage : MessageBase
    {
        public TerminateGameMessage(object sender) : base(sender)
        {
        }
    }
}
