using System;
using GalsaNia.Core.Messages;
using GalsaNia.Quatatia.Modules.Rewards;

namespace Alvario.Stonies.Modules.PendingRewards
{
    /// <summary>
    /// Asks the action column for a button of a reward waiting to be claimed; onClick claims it.
    /// </summary>
    public class AddPendingRewardMessage : MessageBase
    {
        public AddPendingRewardMessage(object sender, VOReward reward, Action<VOReward> onClick) : base(sender)
        {
            Reward = reward;
            OnClick = onClick;
        }

        public VOReward Reward { get; private set; }
        public Action<VOReward> OnClick { get; private set; }
    }
}
