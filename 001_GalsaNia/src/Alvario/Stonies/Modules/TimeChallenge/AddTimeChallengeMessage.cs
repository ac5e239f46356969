using System;
using GalsaNia.Core.Messages;

namespace Alvario.Stonies.Modules.TimeChallenge
{
    /// <summary>
    /// Asks the action column for a button of the challenge; onClick runs when it is clicked.
    /// </summary>
    public class AddTimeChallengeMessage : MessageBase
    {
        public AddTimeChallengeMessage(object sender, BaseChallenge timeChallenge, Action<VOTimeChallenge> onClick) : base(sender)
        {
            TimeChallenge = timeChallenge;
            OnClick = onClick;
        }

        public BaseChallenge TimeChallenge { get; private set; }
        public Action<VOTimeChallenge> OnClick { get; private set; }
    }
}
