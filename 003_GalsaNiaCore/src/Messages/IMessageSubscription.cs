/*
 * Runs one subscriber's handler; MessageBus's Subscription calls its stored action.
 */
namespace GalsaNia.Core.Messages
{
    public interface IMessageSubscription
    {
        void Deliver(IMessage message);
    }
}
