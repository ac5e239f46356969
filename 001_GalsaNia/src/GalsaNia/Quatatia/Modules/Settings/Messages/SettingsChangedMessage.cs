/*
 * Message carrying a settings object along with its sender; Settings is set only in the
 * constructor.
 */
using GalsaNia.Core.Messages;

namespace GalsaNia.Quatatia.Modules.Settings.Messages
{
    public class SettingsChangedMessage : MessageBase
    {
        public ISettings Settings { get; private set; }

        public SettingsChangedMessage(object sender, ISettings settings)
            : base(sender)
        {
            Settings = settings;
        }
    }
}
