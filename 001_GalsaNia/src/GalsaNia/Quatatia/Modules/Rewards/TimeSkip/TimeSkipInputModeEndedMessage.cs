using GalsaNia.Core.Messages;

namespace GalsaNia.Quatatia.Modules.Rewards.TimeSkip
{
    /// <summary>
    /// Choosing where to use a time skip has ended, by a choice or cancelled.
    /// </summary>
    public class TimeSkipInputModeEndedMessage : MessageBase
    {
        public TimeSkipInputModeEndedMessage(object sender) : base(sender)
        {
        }
    }
}
