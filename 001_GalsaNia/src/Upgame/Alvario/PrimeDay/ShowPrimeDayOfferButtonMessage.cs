using System;
using GalsaNia.Core.Messages;

namespace Upgame.Alvario.PrimeDay
{
    /// <summary>
    /// Asks the action column for a button of the offer; onClick runs when it is clicked.
    /// </summary>
    public class ShowPrimeDayOfferButtonMessage : MessageBase
    {
        public ShowPrimeDayOfferButtonMessage(object sender, VOPrimeDayOfferTemplate template, Action<VOPrimeDayOfferTemplate> onClick) : base(sender)
        {
            Template = template;
            OnClick = onClick;
        }

        public VOPrimeDayOfferTemplate Template { get; private set; }
        public Action<VOPrimeDayOfferTemplate> OnClick { get; private set; }
    }
}
