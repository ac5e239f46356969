using GalsaNia.Core.Game.Entities;
using GalsaNia.Core.Messages;

namespace GalsaNia.Quatatia.Modules.Energy
{
    /// <summary>
    /// The entity clicked with the energy tool cannot take energy.
    /// </summary>
    public class EnergyModeInvalidTargetMessage : MessageBase
    {
        public EnergyModeInvalidTargetMessage(object sender, GameEntity target) : base(sender)
        {
            Target = target;
        }

        public GameEntity Target { get; private set; }
    }
}
