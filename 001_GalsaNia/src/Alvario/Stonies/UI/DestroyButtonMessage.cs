/*
 * Bus message that names one button kind for the action column to remove; ActionButtons removes
 * the first button of that type.
 */
using GalsaNia.Core.Messages;

namespace Alvario.Stonies.UI
{
    public class DestroyButtonMessage : MessageBase
    {
        public enum Button
        {
            Starterpack,
            FirstPayment,
            PrimeDayOfferButton
        }
        public readonly Button ButtonToDestroy;

        public DestroyButtonMessage(object sender, Button buttonToDestroy) : base(sender)
        {
            ButtonToDestroy = buttonToDestroy;
        }
    }
}
