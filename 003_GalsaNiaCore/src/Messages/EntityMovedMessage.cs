/*
 * Message announcing that an entity moved between cells. It carries the entity, the old and new
 * anchor cells, and every cell the entity covered before the move. All values are set once in the
 * constructor and are read-only afterwards.
 */
using System.Collections.Generic;
using GalsaNia.Core.Game;
using GalsaNia.Core.Game.Entities;

namespace GalsaNia.Core.Messages
{
    /// <summary>
    /// Entity relocated to new cell message.
    /// </summary>
    public class EntityMovedMessage: MessageBase
    {
        public readonly GameEntity Entity;
        private readonly IEnumerable<Cell> _oldOccupiedCells;

        public EntityMovedMessage(object sender, GameEntity entity, Cell old, Cell @new, IEnumerable<Cell> oldOccupiedCells )  
            : base(sender)
        {
            Old = old;
            New = @new;
            Entity = entity;
            _oldOccupiedCells = oldOccupiedCells;
        }

        public Cell Old
        {
            get; private set;
        }
        public Cell New
        {
            get; private set;
        }

        public IEnumerable<Cell> OldOccupiedCells
        {
            get { return _oldOccupiedCells; }
        }
    }
}
