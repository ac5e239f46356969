using GalsaNia.Core.Messages;

namespace GalsaNia.Quatatia.Modules.Rewards.TimeSkip
{
    /// <summary>
    /// The player now chooses where to use a time skip of the type.
    /// </summary>
    public class TimeSkipInputModeStartedMessage : MessageBase
    {
        public TimeSkipInputModeStartedMessage(object sender, TimeSkipType type) : base(sender)
        {
            Type = type;
        }

        public TimeSkipType Type { get; private set; }
    }
}
