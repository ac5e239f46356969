using System;
using Alvario.Stonies.Payment;

namespace Alvario.Stonies.UI.Starterpack
{
    /// <summary>
    /// Column button of the starter pack offer; it comes first in the column.
    /// </summary>
    public class StarterpackButton : DataButton<VOPaymentPackage>
    {
        protected override int Priority
        {
            get { return 4; }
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
