using System.Collections.Generic;
using System.Linq;
using GalsaNia.Core.Game.Entities.Modules;
using GalsaNia.Core.Messages;

namespace GalsaNia.Core.Game.Entities
{
	/// <summary>
	/// Entity manager over an <see cref="EntityCollection"/> that publishes nothing itself. Ground
	/// entities have a <see cref="GroundModule"/>; agents keep no footprint
	/// (<see cref="SimpleSpatialModule"/>).
	/// </summary>
	public class SilentEntityManager : IEntityManager
	{
		readonly EntityCollection _entities;

		public SilentEntityManager(IMessageBus messageBus)
		{
			_entities = new EntityCollection(messageBus);
		}

		public void AddEntity(GameEntity ent)
		{
			AddEntities(new[] { ent });
		}

		/// <summary>
		/// The layer is set on each renderer before the entity is indexed by it.
		/// </summary>
		public virtual void AddEntities(IEnumerable<GameEntity> entities, string layer = "GameObject")
		{
			foreach (var entity in entities)
			{
				entity.Renderer.Layer = layer;
				_entities.Add(entity);
				entity.EntityManager = this;
			}
		}

		public void RemoveEntity(GameEntity entity)
		{
			RemoveEntities(new[] { entity });
		}

		public virtual void RemoveEntities(IEnumerable<GameEntity> entities)
		{
			foreach (var entity in entities)
			{
				if (_entities.Remove(entity))
					entity.EntityManager = null;
			}
		}

		public void RemoveAllEntities()
		{
			RemoveEntities(_entities.ToArray());
		}

		public IEnumerable<GameEntity> GetEntities()
		{
			return _entities;
		}

		public IEnumerable<GameEntity> GetEntitiesOfType(GameEntityType type)
		{
			return _entities.GetEntitiesOfTypeName(type);
		}

		public IEnumerable<GameEntity> GetEntitiesOfRendererLayer(string layer)
		{
			return _entities.GetEntitiesOfRendererLayer(layer);
		}

		public GameEntity GetGroundEntity(Cell cell)
		{
			return EntitiesAt(cell).FirstOrDefault(e => e.HasModule<GroundModule>());
		}

		public IEnumerable<GameEntity> GetNonGroundEntitiesAt(Cell cell, bool ignoreAgents = false)
		{
			return EntitiesAt(cell).Where(e => !e.HasModule<GroundModule>() && !(ignoreAgents && e.Spatial is SimpleSpatialModule)).ToArray();
		}

		public IEnumerable<GameEntity> GetLayerEntitiesAt(Cell cell, string layerName)
		{
			return EntitiesAt(cell).Where(e => e.Renderer.Layer == layerName).ToArray();
		}

		public IEnumerable<GameEntity> GetNonGroundEntitiesAtOfTypes(Cell cell, params GameEntityType[] types)
		{
			return GetNonGroundEntitiesAt(cell).Where(e => types.Any(t => _entities.GetEntitiesOfTypeName(t).Contains(e))).ToArray();
		}

		IEnumerable<GameEntity> EntitiesAt(Cell cell)
		{
			return _entities.GetEntitiesOccupying(cell.X, cell.Y);
		}

		/// <summary>
		/// Disposes the collection, which disposes every entity still in it.
		/// </summary>
		public void Dispose()
		{
			_entities.Dispose();
		}
	}
}
