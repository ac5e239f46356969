/*
 * Message carrying a reward being submitted plus its sender; Reward is fixed at construction.
 */
using GalsaNia.Core.Messages;
using GalsaNia.Quatatia.Modules.Rewards;

namespace Alvario.Stonies.Modules.PendingRewards
{
	public class OnSubmitPendingRewardMessage : MessageBase
	{
		public readonly VOReward Reward;

		public OnSubmitPendingRewardMessage(object sender, VOReward reward) : base(sender)
		{
			Reward = reward;
		}
	}
}
