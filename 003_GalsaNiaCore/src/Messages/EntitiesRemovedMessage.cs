/*
 * Message announcing that a set of GameEntity objects was removed. The sequence reference is
 * stored as given, and the sender is held weakly by MessageBase.
 */
using System.Collections.Generic;
using GalsaNia.Core.Game.Entities;

namespace GalsaNia.Core.Messages
{
    /// <summary>
    /// Entity removed from its container message.
    /// </summary>
    public class EntitiesRemovedMessage : MessageBase
    {
        public readonly IEnumerable<GameEntity> Entities;

        public EntitiesRemovedMessage(object sender, IEnumerable<GameEntity> entities)
            : base(sender)
        {
            Entities = entities;
        }
    }
}
