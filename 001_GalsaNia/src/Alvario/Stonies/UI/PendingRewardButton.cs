/*
 * Button showing a pending reward's icon and a stack count; clicking raises OnClick with the
 * reward. The count starts at 1 and its label reads like "x3". The label is hidden while the count
 * is 1 and shown once it rises above 1.
 */
using GalsaNia.Quatatia.Helper;
using GalsaNia.Quatatia.Modules.Rewards;
using System;
using GalsaNia.Core.Messages;
using Alvario.Stonies.Modules.PendingRewards;
using UnityEngine.UI;

namespace Alvario.Stonies.UI
{
	public class PendingRewardButton : DataButton<VOReward>
	{
		public Image ImgIcon;
		public Text Count;

		private int _currentCount = 1;
		
		public PendingRewardButton()
		{
		}

		public override event Action<VOReward> OnClick;
		public override event Action<ActionButton> OnDestroy;

		public int CurrentCount { get { return _currentCount; } }

		public override void Click()
		{
			if (OnClick != null)
			{
				OnClick(Data);
			}
		}

		public override void SetData(VOReward reward, IMessageBus messageBus)
		{
			base.SetData(reward, messageBus);
			ImgIcon.sprite = reward.IconSprite;
			Count.text = "x" + _currentCount;
			// SetData does not reset _currentCount, so a button that is set again keeps its count.
			if (_currentCount == 1) {
				Count.gameObject.SetActive(false);
			}
		}

		protected override int Priority {
			get {
				return 0;
			}
		}

		public void IncreaseCount() {
			_currentCount++;
			Count.text = "x" + _currentCount;
			if (_currentCount > 1) {
				Count.gameObject.SetActive(true);
			}
		}

		public void DecreaseCount() {
			// No lower bound: going below 1 leaves the label showing, for example "x0".
			_currentCount--;
			Count.text = "x" + _currentCount;
			if (_currentCount == 1) {
				Count.gameObject.SetActive(false);
			}
		}
	}
}
