/*
 * Turns each spatial notification into a message-bus publication carrying this module as sender,
 * the owner, and the previous occupied cells. It keeps only the bus and the owner. Owner is set
 * when the module is added to an entity; before that, messages would carry a null owner.
 */
using System.Collections.Generic;
using GalsaNia.Core.Messages;

namespace GalsaNia.Core.Game.Entities.Modules
{
	/// <summary>
	/// Notifies the MessageBus when the spatial module changes.
	/// </summary>
	public class SpatialStatePublisherModule : IGameEntityModule, ISpatialStateListener
	{
		readonly IMessageBus _messageBus;
		GameEntity _owner;
		public static int InstanceCount;

		public SpatialStatePublisherModule(IMessageBus messageBus)
		{
			_messageBus = messageBus;
			System.Threading.Interlocked.Increment(ref InstanceCount);
		}

		~SpatialStatePublisherModule()
		{
			System.Threading.Interlocked.Decrement(ref InstanceCount);
		}

		public void OnSpatialMoved(Cell old, Cell @new, IEnumerable<Cell> oldOccupiedCells)
		{
			// oldOccupiedCells is handed to the message as given, without a copy here.
			_messageBus.Publish(new EntityMovedMessage(this, _owner, old, @new, oldOccupiedCells));
		}

		public void OnSpatialFlipped(IEnumerable<Cell> oldOccupiedCells)
		{
			_messageBus.Publish(new EntityFlippedMessage(this, _owner, oldOccupiedCells));
		}

		public void OnDeformed(IEnumerable<Cell> oldOccupiedCells)
		{
			_messageBus.Publish(new EntityDeformedMessage(this, _owner, oldOccupiedCells));
		}

		public GameEntity Owner
		{
			get
			{
				return _owner;
			}
			set
			{
				_owner = value;
			}
		}
	}
}
