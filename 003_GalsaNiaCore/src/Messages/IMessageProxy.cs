namespace GalsaNia.Core.Messages
{
    /// <summary>
    /// Hands a message to a subscription; the place to marshal delivery to another thread.
    /// </summary>
    public interface IMessageProxy
    {
        void Deliver(IMessage message, IMessageSubscription subscription);
    }
}
