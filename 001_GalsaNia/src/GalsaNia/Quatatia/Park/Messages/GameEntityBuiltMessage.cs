using GalsaNia.Core.Game.Entities;
using GalsaNia.Core.Messages;

namespace GalsaNia.Quatatia.Park.Messages
{
    /// <summary>
    /// Published once a placed entity has been committed to its spot.
    /// </summary>
    public class GameEntityBuiltMessage : MessageBase
    {
        public GameEntityBuiltMessage(object sender, GameEntity entity) : base(sender)
        {
            Entity = entity;
        }

        public GameEntity Entity { get; private set; }
    }
}
