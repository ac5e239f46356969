/*
 * Delivers published messages to subscribers of their type; the token Subscribe returns identifies
 * the subscription to end.
 */
using System;

namespace GalsaNia.Core.Messages
{
    public interface IMessageBus
    {
        MessageSubscriptionToken Subscribe<TMessage>(Action<TMessage> deliveryAction) where TMessage : class, IMessage;
        void Publish<TMessage>(TMessage message) where TMessage : class, IMessage;
        void Unsubscribe(MessageSubscriptionToken token);
    }
}
