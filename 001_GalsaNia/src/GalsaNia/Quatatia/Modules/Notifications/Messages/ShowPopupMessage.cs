using GalsaNia.Core.Messages;

namespace GalsaNia.Quatatia.Modules.Notifications.Messages
{
    /// <summary>
    /// Asks the popup system to show a popup.
    /// </summary>
    public abstract class ShowPopupMessage : MessageBase
    {
        protected ShowPopupMessage(object sender) : base(sender)
        {
        }
    }
}
