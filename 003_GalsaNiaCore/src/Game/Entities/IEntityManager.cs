/*
 * Contract for adding, removing and querying game entities by type, renderer layer and occupied
 * cell. SilentEntityManager implements it over an EntityCollection, telling ground entities apart
 * by their GroundModule and disposing the entities it still holds when disposed.
 */
using System;
using System.Collections.Generic;

namespace GalsaNia.Core.Game.Entities
{
	public interface IEntityManager : IDisposable
	{
		void AddEntity(GameEntity ent);
		void AddEntities(IEnumerable<GameEntity> entities, string layer);
		void RemoveEntity(GameEntity entity);
		void RemoveEntities(IEnumerable<GameEntity> entities);
		void RemoveAllEntities();
		IEnumerable<GameEntity> GetEntities();
		IEnumerable<GameEntity> GetEntitiesOfType(GameEntityType type);
		IEnumerable<GameEntity> GetEntitiesOfRendererLayer(string layer);
		GameEntity GetGroundEntity(Cell cell);
		IEnumerable<GameEntity> GetNonGroundEntitiesAt(Cell cell, bool ignoreAgents = false);
		IEnumerable<GameEntity> GetLayerEntitiesAt(Cell cell, string layerName);
		IEnumerable<GameEntity> GetNonGroundEntitiesAtOfTypes(Cell cell, params GameEntityType[] types);
	}
}
