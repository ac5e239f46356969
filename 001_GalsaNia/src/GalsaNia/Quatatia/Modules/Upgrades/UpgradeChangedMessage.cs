using GalsaNia.Core.Messages;

namespace GalsaNia.Quatatia.Modules.Upgrades
{
    /// <summary>
    /// A building's upgrade has started, advanced or finished.
    /// </summary>
    public class UpgradeChangedMessage : MessageBase
    {
        public UpgradeChangedMessage(object sender) : base(sender)
        {
        }
    }
}
