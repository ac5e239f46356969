/*
 * Exception raised when a subscription cannot be added. Its message is built from the message type
 * and a reason, with an optional inner exception preserved.
 */
using System;

namespace GalsaNia.Core.Messages
{
    public class MessengerSubscriptionException : Exception
    {
        /// <summary>
        /// {0} receives the message type and {1} the reason, giving "Unable to add subscription for
        /// SomeType : reason".
        /// </summary>
        private const string ERROR_TEXT = "Unable to add subscription for {0} : {1}";

        public MessengerSubscriptionException(Type messageType, string reason)
            : base(String.Format(ERROR_TEXT, messageType, reason))
        { }

        public MessengerSubscriptionException(Type messageType, string reason, Exception innerException)
            : base(String.Format(ERROR_TEXT, messageType, reason), innerException)
        { }
    }
}
