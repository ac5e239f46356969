/*
 * Column button for a prime day offer: a click hands the button's offer template to whatever
 * subscribed to OnClick.
 */
using System;
using Alvario.Stonies.UI;
using Upgame.Alvario.PrimeDay;

namespace Alvario.GameCore.UI.PrimeDayOffers
{
    /// <summary>
    /// Column button of a prime day offer.
    /// </summary>
    public class PrimeDayOfferButton : DataButton<VOPrimeDayOfferTemplate>
    {
        /// <summary>
        /// Priority 3 falls between the first-payment button (2) and the starter pack button (4).
        /// </summary>
        protected override int Priority
        {
            get { return 3; }
        }

        public override event Action<VOPrimeDayOfferTemplate> OnClick;
        public override event Action<ActionButton> OnDestroy;

        /// <summary>
        /// With no subscriber a click does nothing.
        /// </summary>
        public override void Click()
        {
            if (OnClick != null)
                OnClick(Data);
        }
    }
}
