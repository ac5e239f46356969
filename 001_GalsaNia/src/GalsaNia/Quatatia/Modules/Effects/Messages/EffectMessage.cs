using GalsaNia.Core.Messages;

namespace GalsaNia.Quatatia.Modules.Effects.Messages
{
    /// <summary>
    /// Asks the effect system to play the effect.
    /// </summary>
    public class EffectMessage : MessageBase
    {
        public EffectMessage(object sender, IVisualEffect effect) : base(sender)
        {
            Effect = effect;
        }

        public IVisualEffect Effect { get; private set; }
    }
}
