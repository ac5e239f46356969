using System;
using Alvario.Stonies.Payment;
using GalsaNia.Core.Messages;

namespace Alvario.Stonies.UI.Starterpack
{
    /// <summary>
    /// Asks the action column for the starter pack button; onClick runs when it is clicked.
    /// </summary>
    public class AddStarterpackMessage : MessageBase
    {
        public AddStarterpackMessage(object sender, VOPaymentPackage paymentItem, Action<VOPaymentPackage> onClick) : base(sender)
        {
            PaymentItem = paymentItem;
            OnClick = onClick;
        }

        public VOPaymentPackage PaymentItem { get; private set; }
        public Action<VOPaymentPackage> OnClick { get; private set; }
    }
}
