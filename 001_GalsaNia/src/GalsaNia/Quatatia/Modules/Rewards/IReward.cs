using UnityEngine;

namespace GalsaNia.Quatatia.Modules.Rewards
{
    /// <summary>
    /// A reward as a list shows it: its kind, icon and text, and the evo level it needs.
    /// </summary>
    public interface IReward
    {
        RewardType Type { get; }

        Sprite IconSprite { get; }

        string DescriptionTranslation { get; }

        int GetEvolevel();
    }
}
