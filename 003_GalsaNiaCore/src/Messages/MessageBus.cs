using System;
using System.Collections.Generic;
using System.Linq;

namespace GalsaNia.Core.Messages
{
    /// <summary>
    /// Delivers each published message at once, on the publisher's thread, through
    /// <see cref="DefaultMessageProxy"/> to every subscription whose message type it is an
    /// instance of. Handlers are held strongly until their token is disposed or unsubscribed.
    /// </summary>
    public class MessageBus : IMessageBus
    {
        private readonly List<Subscription> _subscriptions = new List<Subscription>();

        public MessageSubscriptionToken Subscribe<TMessage>(Action<TMessage> deliveryAction) where TMessage : class, IMessage
        {
            if (deliveryAction == null) throw new MessengerSubscriptionException(typeof(TMessage), "no delivery action");

            var token = new MessageSubscriptionToken(this, typeof(TMessage));
            lock (_subscriptions)
                _subscriptions.Add(new Subscription(token, message => deliveryAction((TMessage)message)));
            return token;
        }

        /// <summary>
        /// Works on a snapshot, so handlers may subscribe or unsubscribe while it delivers.
        /// </summary>
        public void Publish<TMessage>(TMessage message) where TMessage : class, IMessage
        {
            if (message == null) throw new ArgumentNullException("message");

            Subscription[] matching;
            lock (_subscriptions)
                matching = _subscriptions.Where(s => s.Token.MessageType.IsInstanceOfType(message)).ToArray();
            foreach (var subscription in matching)
                DefaultMessageProxy.Instance.Deliver(message, subscription);
        }

        public void Unsubscribe(MessageSubscriptionToken token)
        {
            lock (_subscriptions)
                _subscriptions.RemoveAll(s => s.Token == token);
        }

        private class Subscription : IMessageSubscription
        {
            public readonly MessageSubscriptionToken Token;
            private readonly Action<IMessage> _action;

            public Subscription(MessageSubscriptionToken token, Action<IMessage> action)
            {
                Token = token;
                _action = action;
            }

            public void Deliver(IMessage message)
            {
                _action(message);
            }
        }
    }
}
