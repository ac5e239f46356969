namespace GalsaNia.Core.Messages
{
    /// <summary>
    /// <para>Simple implementation that calls <see cref="IMessageSubscription.Deliver"/>
    /// directly with the proposed message.</para>
    /// <para>This is a singleton class.</para>
    /// </summary>
    public sealed class DefaultMessageProxy : IMessageProxy
    {
        private static readonly DefaultMessageProxy _Instance = new DefaultMessageProxy();

        /// <summary>
        /// The empty static constructor keeps the type from being marked beforefieldinit, so the
        /// instance is created when the class is first used.
        /// </summary>
        static DefaultMessageProxy() { }
        private DefaultMessageProxy() { }

        public static DefaultMessageProxy Instance
        {
            get
            {
                return _Instance;
            }
        }

        /// <summary>
        /// Calls the subscription's Deliver method.
        /// </summary>
        public void Deliver(IMessage message, IMessageSubscription subscription)
        {
            // Nothing is filtered or marshalled. The subscription gets the message within this
            // call.
            subscription.Deliver(message);
        }
    }
}
