/*
 * Bus message carrying a reward; ActionButtons lowers the count of, or removes, the pending-reward
 * button that matches it.
 */
using GalsaNia.Core.Messages;
using GalsaNia.Quatatia.Modules.Rewards;

namespace Alvario.Stonies.UI
{
    public class DestroyPendingRewardMessage : MessageBase
    {
        public readonly VOReward PendingReward;

        public DestroyPendingRewardMessage(object sender, VOReward pendingReward) : base(sender)
        {
            PendingReward = pendingReward;
        }
    }
}
