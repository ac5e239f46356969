/*
 * A bus message carrying the MongoId of a park extension, along with the sender that published it.
 */
using GalsaNia.Core.Messages;
using GalsaNia.Quatatia.Modules.Mongo;

namespace GalsaNia.Quatatia.Park.Messages
{
    public class ParkExtendedMessage : MessageBase
    {
        public ParkExtendedMessage(object sender, MongoId extensionId) : base(sender)
        {
            ExtensionId = extensionId;
        }

        public MongoId ExtensionId { get; private set; }
    }
}
