using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using GalsaNia.Core.Game.Entities.Modules;
using GalsaNia.Core.Messages;

namespace GalsaNia.Core.Game.Entities {
	/// <summary>
	/// A collection of <see cref="GameEntity"/>s that provides support for spatial queries.
	/// </summary>
	internal class EntityCollection : ICollection<GameEntity>, IDisposable {
		/// <summary>
		/// The entities indexed by x coordinates and then y coordinates
		/// </summary>
		private readonly Dictionary<int, Dictionary<int, HashSet<GameEntity>>> _entitiesByYbyX;
		/// <summary>
		/// The cells the entities occupy
		/// </summary>
		private readonly Dictionary<GameEntity, IList<Cell>> _positionsByEntity;

		/// <summary>
		/// The entities by their modules type name
		/// </summary>
		private readonly Dictionary<string, HashSet<GameEntity>> _entitiesByType;

		/// <summary>
		/// Disposed in Dispose to stop the move, flip and deform handlers.
		/// </summary>
		private readonly MessageSubscriptionToken[] _subscriptionTokens;

		private readonly Dictionary<string, HashSet<GameEntity>> _entitiesByLayer;

		[NonSerialized]
		private bool _disposed;

		/// <summary>
		/// Entities that move, flip or deform are re-registered so the cell index follows them.
		/// </summary>
		public EntityCollection(IMessageBus messageBus) {
			_positionsByEntity = new Dictionary<GameEntity, IList<Cell>>();
			_entitiesByYbyX = new Dictionary<int, Dictionary<int, HashSet<GameEntity>>>();
			_entitiesByType = new Dictionary<string, HashSet<GameEntity>>();
			_entitiesByLayer = new Dictionary<string, HashSet<GameEntity>>();
			_subscriptionTokens = new[] {
				messageBus.Subscribe<EntityFlippedMessage>(OnEntityFlipped),
				messageBus.Subscribe<EntityMovedMessage>(OnEntityMoved),
				messageBus.Subscribe<EntityDeformedMessage>(OnEntityDeformed)
			};
		}

		/// <summary>
		/// Gets an enumerator over the <see cref="GameEntity"/>s in this collection.
		/// </summary>
		/// <returns>An Enumerator over this collection.</returns>
		public IEnumerator<GameEntity> GetEnumerator() {
			return _positionsByEntity.Keys.GetEnumerator();
		}

		/// <summary>
		/// Gets an untyped enumerator over the <see cref="GameEntity"/>s in this collection.
		/// </summary>
		/// <returns> An Enumerator over this collection.</returns>
		IEnumerator IEnumerable.GetEnumerator() {
			return GetEnumerator();
		}

		/// <summary>
		/// Adds the specified <see cref="GameEntity"/> to this collection.
		/// </summary>
		/// <param name="item">The <see cref="GameEntity"/> to add to this collection.</param>
		public void Add(GameEntity item) {
			RegisterEntity(item);
		}

		/// <summary>
		/// Removes all <see cref="GameEntity"/>s from this collection.
		/// </summary>
		public void Clear() {
			// ToArray takes a snapshot because unregistering changes the dictionary being
			// enumerated.
			foreach (var entity in this.ToArray())
				UnregisterEntity(entity);
		}

		/// <summary>
		/// Determines whether this collection contains the specified <see cref="GameEntity"/>.
		/// </summary>
		/// <returns>True, if this collection contains the <see cref="GameEntity"/>, false otherwise.</returns>
		public bool Contains(GameEntity item) {
			return _positionsByEntity.ContainsKey(item);
		}

		public void CopyTo(GameEntity[] array, int arrayIndex) {
			_positionsByEntity.Keys.CopyTo(array, arrayIndex);
		}

		/// <summary>
		/// Removes a certain <see cref="GameEntity"/> from this collection.
		/// </summary>
		/// <param name="item">The <see cref="GameEntity"/> to remove from this collection.</param>
		/// <returns>True, if <paramref name="item"/> was in this collection and has been removed, false otherwise.</returns>
		public bool Remove(GameEntity item) {
			if (!Contains(item)) return false;
			UnregisterEntity(item);
			return true;
		}

		/// <summary>
		/// Gets the amount of <see cref="GameEntity"/>s in this collection.
		/// </summary>
		public int Count => _positionsByEntity.Keys.Count;

		/// <summary>
		/// Gets whether or not this collection is read-only.
		/// </summary>
		/// <returns>False.</returns>
		public bool IsReadOnly => false;

		/// <summary>
		/// Keeps the type, cell, position and layer indexes in step, and each entity must end up in
		/// all four. Cells are indexed by x and y only, so entities differing only in z share a
		/// bucket.
		/// </summary>
		private void RegisterEntity(GameEntity item) {

			var type = GetTemplateName(item);
			if (!_entitiesByType.ContainsKey(type))
				_entitiesByType.Add(type, new HashSet<GameEntity>());
			_entitiesByType[type].Add(item);

			foreach (Cell cell in item.Spatial.OccupiedCells) {
				var x = cell.X;
				var y = cell.Y;

				if (!_entitiesByYbyX.ContainsKey(x))
					_entitiesByYbyX.Add(x, new Dictionary<int, HashSet<GameEntity>>());

				if (!_entitiesByYbyX[x].ContainsKey(y))
					_entitiesByYbyX[x].Add(y, new HashSet<GameEntity>());

				_entitiesByYbyX[x][y].Add(item);
			}

			// The stored array is a snapshot of the cells at registration. UnregisterEntity uses
			// it to clear the old cells after the entity has moved. It is only set when absent, so
			// re-registration must unregister first.
			if (!_positionsByEntity.ContainsKey(item)) _positionsByEntity.Add(item, item.Spatial.OccupiedCells.ToArray());

			if (!_entitiesByLayer.ContainsKey(item.Renderer.Layer))
				_entitiesByLayer.Add(item.Renderer.Layer, new HashSet<GameEntity>());
			_entitiesByLayer[item.Renderer.Layer].Add(item);
		}

		/// <summary>
		/// Template name and layer are read again here and must match registration. A name or layer
		/// never registered throws KeyNotFoundException. Emptied inner sets stay in the
		/// dictionaries.
		/// </summary>
		private void UnregisterEntity(GameEntity item) {
			_entitiesByType[GetTemplateName(item)].Remove(item);

			if (_positionsByEntity.ContainsKey(item)) {
				foreach (var cell in _positionsByEntity[item])
					_entitiesByYbyX[cell.X][cell.Y].Remove(item);
				_positionsByEntity.Remove(item);
			}

			_entitiesByLayer[item.Renderer.Layer].Remove(item);
		}

		/// <summary>
		/// Unregister must come first so the position snapshot is replaced.
		/// </summary>
		private void ReRegisterEntity(GameEntity entity) {
			UnregisterEntity(entity);
			RegisterEntity(entity);
		}

		/// <summary>
		/// Gets all <see cref="GameEntity"/>s in this collection that are of the given type.
		/// </summary>
		/// <param name="type">The type.</param>
		public IEnumerable<GameEntity> GetEntitiesOfTypeName(GameEntityType type) {

			// Returns the live set, not a copy. Changing the collection while enumerating it makes
			// the enumeration throw.
			return _entitiesByType.ContainsKey(type.TypeString) ? _entitiesByType[type.TypeString] : Enumerable.Empty<GameEntity>();
		}

		private void OnEntityMoved(EntityMovedMessage message) {
			if (Contains(message.Entity)) ReRegisterEntity(message.Entity);
		}

		private void OnEntityFlipped(EntityFlippedMessage message) {
			if (Contains(message.Entity)) ReRegisterEntity(message.Entity);
		}

		private void OnEntityDeformed(EntityDeformedMessage message) {
			if (Contains(message.Entity)) ReRegisterEntity(message.Entity);
		}

		/// <summary>
		/// The first template name provider wins, and entities without one share the "unknown"
		/// bucket.
		/// </summary>
		private static string GetTemplateName(GameEntity item) {
			var moduleInfo = item.GetModules<ITemplateNameProviderModule>().FirstOrDefault();
			string type = "unknown";
			if (moduleInfo != null)
				type = moduleInfo.TemplateName;
			return type;
		}

		/// <summary>
		/// Frees all resources and calls the <see cref="GameEntity.Dispose"/> method on all
		/// <see cref="GameEntity"/>s
		/// </summary>
		public void Dispose() {
			Dispose(true);
			GC.SuppressFinalize(this);
		}

		protected virtual void Dispose(bool explicitCall) {
			// Repeated calls do nothing.
			if (_disposed) return;
			if (explicitCall) {

				// Entities are disposed but stay in the collection.
				foreach (var token in _subscriptionTokens)
					token.Dispose();

				foreach (var entity in this) {
					entity.Dispose();
				}

			}

			_disposed = true;
		}

		/// <summary>
		/// The finalizer path touches no managed objects, as they may already be finalized.
		/// </summary>
		~EntityCollection() {
			Dispose(false);
		}

		/// <summary>
		/// Gets all <see cref="GameEntity"/>s in this collection that occupy a certain cell of the world.
		/// </summary>
		/// <param name="x">The x coordinate of the cell</param>
		/// <param name="y">The y coordinate of the cell</param>
		public IEnumerable<GameEntity> GetEntitiesOccupying(int x, int y) {
			// Also returns a live set.
			return (_entitiesByYbyX.ContainsKey(x) && _entitiesByYbyX[x].ContainsKey(y)) ? _entitiesByYbyX[x][y] : Enumerable.Empty<GameEntity>();
		}

		public IEnumerable<GameEntity> GetEntitiesOfRendererLayer(string layer) {
			if (!_entitiesByLayer.ContainsKey(layer)) return Enumerable.Empty<GameEntity>();
			return _entitiesByLayer[layer];
		}
	}
}
