using System.Collections.Generic;
using Alvario.Stonies.Payment;
using GalsaNia.Core.Messages;

namespace Alvario.Stonies.Tracking.UI.FirstPaymentItem
{
    /// <summary>
    /// Asks the action column for a button of the first of the first-payment items.
    /// </summary>
    public class AddFirstPaymentItemsMessage : MessageBase
    {
        public AddFirstPaymentItemsMessage(object sender, List<VOPaymentPackage> items) : base(sender)
        {
            Items = items;
        }

        public List<VOPaymentPackage> Items { get; private set; }
    }
}
