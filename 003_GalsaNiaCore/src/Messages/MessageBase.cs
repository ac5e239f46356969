/*
 * Base for messages that records who sent them without keeping the sender alive.
 */
using System;

namespace GalsaNia.Core.Messages
{
    /// <summary>
    /// Base class for all messages.
    /// </summary>
    public abstract class MessageBase : IMessage
    {
        /// <summary>
        /// A weak reference lets the garbage collector reclaim the sender while a message is still
        /// queued or held.
        /// </summary>
        private WeakReference _Sender;

        public MessageBase(object sender)
        {
            if (sender == null) throw new ArgumentNullException("sender");
            
            _Sender = new WeakReference(sender);
        }

        public object Sender
        {
            get
            {
                // Returns null once the sender has been collected, so readers must handle a
                // missing sender even though construction required one.
                return _Sender == null
                    ? null
                    : _Sender.Target;
            }
        }
    }
}
