/*
 * An entity holds a list of arbitrary module objects, plus typed slots for spatial, renderer and
 * entity manager, and a state value. Lookups scan that list by runtime type in insertion order.
 * Modules implementing IGameEntityModule get Owner pointed at this entity when added, and cleared
 * when removed or disposed. Changing the manager or the state is fanned out to every module
 * implementing the matching listener interface. When no manager is set, and after disposal, a
 * private manager whose methods do nothing and return empty results is used, so EntityManager is
 * never null.
 */
using System;
using System.Linq;
using System.Collections.Generic;
using GalsaNia.Core.Game.Entities.Modules;

namespace GalsaNia.Core.Game.Entities
{
	public class GameEntity : IDisposable
	{
		/// <summary>
		/// Incremented in the constructor and decremented only in the finalizer, so it counts
		/// objects not yet finalized rather than objects not yet disposed.
		/// </summary>
		public static int InstanceCount;
		
		public GameEntity()
		{
			System.Threading.Interlocked.Increment(ref InstanceCount);
		}

		public ISpatialModule Spatial { get; set; }
		public IRenderModule Renderer { 
			get 
			{
				return _renderer;
			}
			set
			{
				_renderer = value;
				// Setting null leaves the previous renderer's Owner pointing here.
				if (_renderer != null) {
					_renderer.Owner = this;
				}
			}
		}
		public IEntityManager EntityManager { get {
				return _entityManager;
			} set {
				var oldEntityManager = _entityManager;
				// Null becomes a fresh empty manager, so callers can always call through
				// EntityManager without a null check.
				_entityManager = value ?? new NullEntityManager();
				
				// Listeners are handed the previous manager; they read the new one from
				// EntityManager.
				foreach (IGameEntityManagerListener l in _modules.OfType<IGameEntityManagerListener>())
				{
					l.OnNewEntityManager(oldEntityManager);
				}
			}
		}

		public GameEntityState CurrentState {
			get {
				return _currentState;
			} set {
				var oldState = _currentState;
				_currentState = value;
				// Listeners are notified even when the new state equals the old one, since there
				// is no equality check.
				foreach (IGameEntityStateListener sl in _modules.OfType<IGameEntityStateListener>())
				{
					sl.OnEntityStateChanged(oldState, _currentState);
				}
			}
		}


		/// <summary>
		/// Any object is accepted, and only IGameEntityModule instances get Owner set. Duplicates
		/// are not checked, so adding the same object twice stores it twice.
		/// </summary>
		public void AddModule (object module)
		{
			if (module is IGameEntityModule)
				((IGameEntityModule)module).Owner = this;
			_modules.Add (module);
		}

		public bool HasModule (Type t)
		{
			foreach (var module in _modules) {
				if (t.IsInstanceOfType (module))
					return true;
			}
			return false;
		}

		public bool HasModule<T> ()
		{
			return HasModule (typeof(T));
		}

		public IEnumerable<T> GetModules<T> ()
		{
			return _modules.OfType<T> ();
		}

		/// <summary>
		/// Returns the first match in insertion order, or default(T) (null for reference types)
		/// when nothing matches.
		/// </summary>
		public T GetModule<T> ()
		{
			foreach (var module in _modules) {
				if (typeof(T).IsInstanceOfType (module))
					return (T)module;
			}
			return default (T);
		}

		public void RemoveModules<T> ()
		{
			// GetModules is a lazy view over the list, so RemoveAll waits until this loop
			// finishes; mutating the list mid-enumeration would throw.
			foreach (T module in GetModules<T>()) {
				if (module is IDisposable)
					((IDisposable)module).Dispose ();
				if (module is IGameEntityModule)
					((IGameEntityModule)module).Owner = null;
			}
			_modules.RemoveAll (module => typeof(T).IsInstanceOfType (module));
		}

		private class NullEntityManager : IEntityManager
		{

			#region IEntityManager implementation
			public void AddEntity (GameEntity ent)
			{
			}

			public IEnumerable<GameEntity> GetEntitiesOfRendererLayer (string layer)
			{
				return Enumerable.Empty<GameEntity> ();
			}

			public IEnumerable<GameEntity> GetEntities ()
			{
				return Enumerable.Empty<GameEntity> ();
			}

			public void AddEntities (IEnumerable<GameEntity> entities, string layer)
			{
			}

			public void RemoveEntities (IEnumerable<GameEntity> entities)
			{
			}

			public void RemoveAllEntities ()
			{
			}

			public IEnumerable<GameEntity> GetEntitiesOfType (GameEntityType type)
			{
				return GetEntities ();
			}

			public GameEntity GetGroundEntity (Cell cell)
			{
				return null;
			}

			public IEnumerable<GameEntity> GetNonGroundEntitiesAt (Cell cell, bool ignoreAgents = false)
			{
				return GetEntities ();
			}

			public IEnumerable<GameEntity> GetLayerEntitiesAt (Cell cell, string layerName)
			{
				return GetEntities ();
			}

			public IEnumerable<GameEntity> GetNonGroundEntitiesAtOfTypes (Cell cell, params GameEntityType[] types)
			{
				return GetEntities ();
			}

			public void RemoveEntity (GameEntity entity)
			{
			}

			#endregion

			#region IDisposable implementation
			public void Dispose ()
			{
			}
			#endregion

			public void AddStaticEntity(GameEntity entity)
			{

			}

			public void RemoveStaticEntity(GameEntity entity)
			{
			}

			public IEnumerable<GameEntity> GetStaticEntities()
			{
				return Enumerable.Empty<GameEntity>();
			}
			
			public IEnumerable<GameEntity> GetEntitiesOfTypes(params GameEntityType[] types)
			{
				return Enumerable.Empty<GameEntity>();
			}
		}

		#region IDisposable implementation

		[NonSerialized]
		private bool _disposed;

		public void Dispose ()
		{
			Dispose (true);
		}

		/// <summary>
		/// A true argument releases modules and slots, while the finalizer path only sets the flag.
		/// Repeated calls return at the guard.
		/// </summary>
		protected virtual void Dispose (bool explicitCall)
		{
			if (_disposed)
				return;

			if (explicitCall) {
				foreach (IDisposable d in _modules.OfType<IDisposable>()) {
					d.Dispose ();
				}
				foreach (IGameEntityModule m in _modules.OfType<IGameEntityModule>()) {
					m.Owner = null;
				}
				_modules.Clear ();
				// This runs through the setter, so it installs an empty manager. The listener loop
				// finds nothing because the list was cleared just above.
				EntityManager = null;
				Renderer = null;
				Spatial = null;
			}

			_disposed = true;
		}

		~GameEntity ()
		{
			// Only the finalizer lowers the counter, so calling Dispose alone leaves InstanceCount
			// unchanged.
			System.Threading.Interlocked.Decrement(ref GameEntity.InstanceCount);
			Dispose (false);
		}

		#endregion

		IRenderModule _renderer;
		readonly List<object> _modules = new List<object> ();
		IEntityManager _entityManager = new NullEntityManager ();
		GameEntityState _currentState = GameEntityState.Undefined;
	}
}
