/*
 * Message announcing that an entity was flipped. It carries the entity and the cells it occupied
 * before the flip, so receivers can compare the old footprint with the new one.
 */
using System.Collections.Generic;
using GalsaNia.Core.Game;
using GalsaNia.Core.Game.Entities;

namespace GalsaNia.Core.Messages
{
    /// <summary>
    /// Entity flipped message.
    /// </summary>
    public class EntityFlippedMessage : MessageBase
    {
        public readonly GameEntity Entity;

        /// <summary>
        /// Cells held before the flip; stored as passed, with no null check or copy.
        /// </summary>
        private readonly IEnumerable<Cell> _oldOccupiedCells;

        public EntityFlippedMessage(object sender, GameEntity entity, IEnumerable<Cell> oldOccupiedCells )  
            : base(sender)
        {
            Entity = entity;
            _oldOccupiedCells = oldOccupiedCells;
        }

        public IEnumerable<Cell> OldOccupiedCells
        {
            get { return _oldOccupiedCells; }
        }
     }
}
