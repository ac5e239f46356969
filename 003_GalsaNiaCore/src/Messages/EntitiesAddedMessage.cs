/*
 * Message announcing that a set of GameEntity objects was added, plus a layer string. Entities is
 * stored as the reference passed in, so a lazy sequence is enumerated by each reader.
 */
using System.Collections.Generic;
using GalsaNia.Core.Game.Entities;
using System;

namespace GalsaNia.Core.Messages
{
    /// <summary>
    /// Entity added to its container message.
    /// </summary>
    public class EntitiesAddedMessage : MessageBase
    {
        public readonly IEnumerable<GameEntity> Entities;

        public readonly string Layer;

        public EntitiesAddedMessage(object sender, IEnumerable<GameEntity> entities, String layer)
            : base(sender)
        {
            Entities = entities;

            Layer = layer;
        }
    }
}
