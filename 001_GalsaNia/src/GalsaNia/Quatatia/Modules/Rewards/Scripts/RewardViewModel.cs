using UnityEngine;
using UnityEngine.UI;

namespace GalsaNia.Quatatia.Modules.Rewards.Scripts
{
    /// <summary>
    /// One reward in a list (a prefab): its icon and description, greyed out when disabled.
    /// </summary>
    public class RewardViewModel : MonoBehaviour
    {
        public static readonly Color DisabledColor = new Color(0.5f, 0.5f, 0.5f, 1);

        public Image Icon;
        public Text Description;
        private IReward _reward;

        /// <summary>
        /// Shows the reward enabled; a reused view loses the disabled look of its last reward.
        /// </summary>
        public IReward Reward
        {
            get { return _reward; }
            set
            {
                _reward = value;
                Icon.sprite = value.IconSprite;
                Icon.color = Color.white;
                Description.text = value.DescriptionTranslation;
            }
        }

        public void MarkDisabled()
        {
            Icon.color = DisabledColor;
        }
    }
}
