/*
 * Message announcing that an entity's state changed; it carries only the entity, and receivers
 * read its state from that entity.
 */
using GalsaNia.Core.Game.Entities;

namespace GalsaNia.Core.Messages
{
    /// <summary>
    /// Entity state changed message.
    /// </summary>
    public class EntityStateChangedMessage: MessageBase
    {
        public readonly GameEntity Entity;

        public EntityStateChangedMessage(object sender, GameEntity entity )  
            : base(sender)
        {
            Entity = entity;
        }
     }
}
