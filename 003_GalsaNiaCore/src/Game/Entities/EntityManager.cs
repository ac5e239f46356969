using System.Collections.Generic;
using System.Linq;
using GalsaNia.Core.Messages;

namespace GalsaNia.Core.Game.Entities {
	/// <summary>
	/// Same as its base, plus one bus message per batch of added or removed entities.
	/// </summary>
	public class EntityManager : SilentEntityManager {
		private readonly IMessageBus _messageBus;


		/// <summary>
		/// Constructor.
		/// </summary>
		/// <param name="messageBus">The <see cref="IMessageBus"/> used to signal status changes.</param>
		public EntityManager(IMessageBus messageBus) : base(messageBus) {
			_messageBus = messageBus;
		}

		/// <summary>
		/// Adds a number of <see cref="GameEntity"/>s to this manager. Broadcasts a
		/// <see cref="EntitiesAddedMessage"/> after adding.
		/// </summary>
		/// <param name="entities">The <see cref="GameEntity"/>s to add.</param>
		public override void AddEntities(IEnumerable<GameEntity> entities, string layer = "GameObject") {
			// Materialized once so a lazy sequence is not enumerated twice, and the base and the
			// message see the same entities.
			var entityArray = entities as GameEntity[] ?? entities.ToArray();
			base.AddEntities(entityArray, layer);
			// Published after the base call, so handlers run once the entities are added.
			_messageBus.Publish(new EntitiesAddedMessage(this, entityArray, layer));
		}

		/// <summary>
		/// Removes a number of <see cref="GameEntity"/>s from this manager. Broadcasts a
		/// <see cref="EntitiesRemovedMessage"/> before removing.
		/// </summary>
		/// <param name="entities">The <see cref="GameEntity"/>s to remove.</param>
		public override void RemoveEntities(IEnumerable<GameEntity> entities) {
			var entityArray = entities as GameEntity[] ?? entities.ToArray();
			// Published before the base call, so handlers run while the entities are still
			// present.
			_messageBus.Publish(new EntitiesRemovedMessage(this, entityArray));
			base.RemoveEntities(entityArray);
		}
	}
}
