/*
 * Tests the entity manager and entity types. It covers adding and removing with bus messages,
 * lookups by type, by cell, by ground and by render layer, and re-indexing after moves, flips,
 * resets and rotation. It also covers the border module's cell groups, the name-based type
 * registry, the option to leave agents out of lookups, and listener modules being told of manager
 * and state changes. Make builds each test entity from the same set of modules.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using GalsaNia.Core.Game;
using GalsaNia.Core.Game.Entities;
using GalsaNia.Core.Game.Entities.Modules;
using GalsaNia.Core.Messages;
using Xunit;

namespace GalsaNia.Tests.Core
{
	/// <summary>
	/// Each instance registers its name, so the static House and Floor claim "test-house" and
	/// "test-floor", and a second instance with a taken name throws.
	/// </summary>
	public class TestEntityType : GameEntityType
	{
		public static readonly TestEntityType House = new TestEntityType("test-house");
		public static readonly TestEntityType Floor = new TestEntityType("test-floor");
		public TestEntityType(string type) : base(type) { }
	}

	/// <summary>
	/// Make gives each entity its type string through this module.
	/// </summary>
	class TemplateModule : ITemplateNameProviderModule
	{
		public string TemplateName { get; set; }
	}

	public class EntityWorldTests
	{
		static Cell C(int x, int y) => Cell.GetCell(x, y);

		/// <summary>
		/// The cell set is built at (0, 0) and Init places it at (x, y); for example, a 2 × 1 house
		/// placed at (1, 1) occupies (1, 1) and (2, 1). Init runs after all modules are attached.
		/// </summary>
		internal static GameEntity Make(IMessageBus bus, int x, int y, int w, int h, string type, bool ground = false)
		{
			var entity = new GameEntity();
			var spatial = new SpatialModule(entity);
			entity.Spatial = spatial;
			entity.AddModule(spatial);
			entity.AddModule(new SpatialStatePublisherModule(bus));
			entity.AddModule(new TemplateModule { TemplateName = type });
			// Only ground entities get a GroundModule, and GetGroundEntity finds only those.
			if (ground) entity.AddModule(new GroundModule());
			entity.Renderer = new SpriteRenderModule();
			spatial.Init(x, y, new CellSet(0, 0, w, h, 0, 1));
			return entity;
		}

		[Fact]
		public void EntityWorld_AddQueryReindexAndRemove()
		{
			var bus = new MessageBus();
			var manager = new EntityManager(bus);
			var added = new List<EntitiesAddedMessage>();
			var removed = new List<EntitiesRemovedMessage>();
			bus.Subscribe<EntitiesAddedMessage>(added.Add);
			bus.Subscribe<EntitiesRemovedMessage>(removed.Add);

			var floor = Make(bus, 0, 0, 4, 4, TestEntityType.Floor, true);
			var house = Make(bus, 1, 1, 2, 1, TestEntityType.House);
			manager.AddEntities(new[] { floor, house });

			// Adding both entities together publishes one message that lists both.
			Assert.Equal(2, added.Single().Entities.Count());
			Assert.Same(manager, house.EntityManager);
			Assert.Equal(new[] { house }, manager.GetEntitiesOfType(TestEntityType.House));
			Assert.Same(floor, manager.GetGroundEntity(C(2, 1)));
			Assert.Equal(new[] { house }, manager.GetNonGroundEntitiesAt(C(2, 1)));
			Assert.Equal(new[] { house }, manager.GetNonGroundEntitiesAtOfTypes(C(2, 1), TestEntityType.House));
			Assert.Empty(manager.GetNonGroundEntitiesAtOfTypes(C(2, 1), TestEntityType.Floor));
			// At (1, 1) both the floor and the house are in the "GameObject" layer.
			Assert.Equal(2, manager.GetLayerEntitiesAt(C(1, 1), "GameObject").Count());
			Assert.Equal(2, manager.GetEntitiesOfRendererLayer("GameObject").Count());

			house.Spatial.MoveTo(C(10, 10));
			Assert.Empty(manager.GetNonGroundEntitiesAt(C(1, 1)));
			// After the move to (10, 10), the house occupies (10, 10) and (11, 10), and its old
			// cells are dropped from the index.
			Assert.Equal(new[] { house }, manager.GetNonGroundEntitiesAt(C(11, 10)));
			((SpatialModule)house.Spatial).Flip();
			Assert.Empty(manager.GetNonGroundEntitiesAt(C(11, 10)));
			// Flipping turns the 2 × 1 footprint into 1 × 2, covering (10, 10) and (10, 11).
			Assert.Equal(new[] { house }, manager.GetNonGroundEntitiesAt(C(10, 11)));
			((SpatialModule)house.Spatial).Reset(10, 10, new CellSet(0, 0, 3, 3, 0, 1));
			Assert.Equal(new[] { house }, manager.GetNonGroundEntitiesAt(C(12, 12)));

			var border = new BorderModule();
			house.AddModule(border);
			((SpatialModule)house.Spatial).Reset(10, 10, new CellSet(0, 0, 5, 5, 0, 1));
			// A 5 × 5 footprint has 25 − 9 = 16 rim cells and a 3 × 3 inner block; the one spot
			// cell (2, 2) is relative to the footprint, not at (12, 12).
			Assert.Equal((16, 9), (border.RimCells.Count, border.InnerCells.Count));
			Assert.Equal(new[] { C(2, 2) }, border.SpotCells);
			((SpatialModule)house.Spatial).Move(-0.5f, 0);
			// A move of half a cell to the left already puts the house on column 9.
			Assert.Equal(new[] { house }, manager.GetNonGroundEntitiesAt(C(9, 10)));

			manager.RemoveEntity(house);
			Assert.Same(house, removed.Single().Entities.Single());
			Assert.Empty(manager.GetNonGroundEntitiesAt(C(12, 12)));
			Assert.Empty(manager.GetEntitiesOfType(TestEntityType.House));
			// Removal unsets the entity's manager and publishes one EntitiesRemovedMessage.
			Assert.NotSame(manager, house.EntityManager);
		}

		[Fact]
		public void RotationReindexesTheEntity()
		{
			var bus = new MessageBus();
			var manager = new EntityManager(bus);
			// The hut covers x 7 to 9 and y 7 to 8.
			var hut = Make(bus, 7, 7, 3, 2, TestEntityType.House);
			manager.AddEntity(hut);
			var spatial = (SpatialModule)hut.Spatial;
			var revision = spatial.StateRevision;

			// Here the angle is in degrees (90). The 3 × 2 footprint becomes 2 × 3 with its origin
			// at (5, 7), covering x 5 to 6 and y 7 to 9.
			spatial.RotateAround(7, 7, 90);
			Assert.Equal(C(5, 7), spatial.Cell);
			Assert.True(spatial.Occupies(C(5, 9)) && !spatial.Occupies(C(9, 7)));
			Assert.Empty(manager.GetNonGroundEntitiesAt(C(9, 7)));
			Assert.Equal(new[] { hut }, manager.GetNonGroundEntitiesAt(C(5, 8)));
			// Rotation raises StateRevision.
			Assert.True(spatial.StateRevision > revision);
		}

		[Fact]
		public void EntityTypesCastByNameAndRefuseDuplicates()
		{
			Assert.Same(TestEntityType.House, (GameEntityType)"test-house");
			Assert.Equal("test-house", (string)TestEntityType.House);
			// Casting an unregistered name throws InvalidCastException.
			Assert.Throws<InvalidCastException>(() => (GameEntityType)"no-such-type");
			Assert.Throws<InvalidOperationException>(() => new TestEntityType("test-house"));
		}

		[Fact]
		public void AgentsAreLeftOutOnRequestAndNoMoveMeansNoReindex()
		{
			var bus = new MessageBus();
			var manager = new SilentEntityManager(bus);
			var agent = new GameEntity { Renderer = new SpriteRenderModule() };
			var spatial = new SimpleSpatialModule(agent);
			agent.Spatial = spatial;
			agent.AddModule(spatial);
			spatial.Init(3, 3, new CellSet(3, 3, 1, 1, 0, 1), 0);
			manager.AddEntity(agent);

			Assert.Equal(new[] { agent }, manager.GetNonGroundEntitiesAt(C(3, 3)));
			// Passing true leaves agent entities out of the result.
			Assert.Empty(manager.GetNonGroundEntitiesAt(C(3, 3), true));
			Assert.Equal(new[] { agent }, manager.GetEntitiesOfRendererLayer("GameObject"));
			spatial.Move(-0.5f, 0);
			// A move of half a cell to the left already changes the cell from x 3 to x 2.
			Assert.Equal(C(2, 3), spatial.Cell);

			var house = Make(bus, 0, 0, 1, 1, TestEntityType.House);
			var moves = 0;
			bus.Subscribe<EntityMovedMessage>(m => moves++);
			house.Spatial.MoveTo(C(0, 0));
			// MoveTo onto the cell the entity already occupies publishes no EntityMovedMessage.
			Assert.Equal(0, moves);
		}

		[Fact]
		public void ManagerChangesAndStatesReachListenerModules()
		{
			var entity = new GameEntity();
			var listener = new Listener();
			entity.AddModule(listener);
			var manager = new SilentEntityManager(new MessageBus());
			var first = entity.EntityManager;
			entity.EntityManager = manager;
			entity.CurrentState = GameEntityState.Visible;
			// Assigning EntityManager passes the previous manager to listener modules, and setting
			// CurrentState passes the old and new states, starting from Undefined.
			Assert.Same(first, listener.OldManager);
			Assert.Equal((GameEntityState.Undefined, GameEntityState.Visible), listener.Change);
		}

		class Listener : IGameEntityManagerListener, IGameEntityStateListener
		{
			/// <summary>
			/// Each field keeps the arguments of the latest callback.
			/// </summary>
			public IEntityManager OldManager;
			public (GameEntityState, GameEntityState) Change;
			public void OnNewEntityManager(IEntityManager oldEntityManager) => OldManager = oldEntityManager;
			public void OnEntityStateChanged(GameEntityState oldState, GameEntityState newState) => Change = (oldState, newState);
		}
	}
}
