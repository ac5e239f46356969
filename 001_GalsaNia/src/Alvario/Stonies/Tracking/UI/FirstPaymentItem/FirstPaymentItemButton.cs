using System;
using Alvario.Stonies.Payment;
using Alvario.Stonies.UI;

namespace Alvario.Stonies.Tracking.UI.FirstPaymentItem
{
    /// <summary>
    /// Column button of the bonus offered on the first payment.
    /// </summary>
    public class FirstPaymentItemButton : DataButton<VOPaymentPackage>
    {
        protected override int Priority
        {
            get { return 2; }
        }

        public override event Action<VOPaymentPackage> OnClick;
        public override event Action<ActionButton> OnDestroy;

        public override void Click()
        {
            if (OnClick != null)
                OnClick(Data);
        }
    }
}
