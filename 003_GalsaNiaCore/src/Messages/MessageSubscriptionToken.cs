/*
 * Token returned for a message-bus subscription. It remembers the bus and the message type, and
 * disposing it asks the bus to drop the subscription. The bus is held weakly, so an outstanding
 * token does not keep the bus alive.
 */
using System;

namespace GalsaNia.Core.Messages
{
    /// <summary>
    /// Represents a registration with the message bus.
    /// </summary>
    public sealed class MessageSubscriptionToken : IDisposable
    {
        private WeakReference _bus;
        private Type _messageType;

        public MessageSubscriptionToken(IMessageBus bus, Type messageType)
        {
            if (bus == null) throw new ArgumentNullException("bus");
            // Only types implementing IMessage are accepted.
            if (!typeof(IMessage).IsAssignableFrom(messageType)) throw new ArgumentOutOfRangeException("messageType");

            _bus = new WeakReference(bus);
            _messageType = messageType;
        }

        public Type MessageType
        {
            get { return _messageType; }
        }

        public void Dispose()
        {
            // When the bus has already been collected there is nothing to unsubscribe from, so
            // Dispose does nothing beyond the finalizer suppression.
            if (_bus.IsAlive)
            {
                if (_bus.Target is IMessageBus)
                {
                    var bus = _bus.Target as IMessageBus;
                    bus.Unsubscribe(this);
                }
            }
            GC.SuppressFinalize(this);
        }
    }
}
