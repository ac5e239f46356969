/*
 * Module contract for entities that host others: whether an entity can be hosted, by type or
 * space, and whether to flag it.
 */
using GalsaNia.Core.Game;
using GalsaNia.Core.Game.Entities;
using UnityEngine;

public interface IHostsEntities : IGameEntityModule
{
    bool CanHost(GameEntity entity);

    bool HasActualSpaceFor(GameEntity entity);

    bool CanHostType(GameEntity entity);

    bool ShowRedArrowFor(GameEntity entity);
}
