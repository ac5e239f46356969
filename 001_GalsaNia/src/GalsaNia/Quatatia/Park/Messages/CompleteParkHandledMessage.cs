using GalsaNia.Core.Messages;

namespace GalsaNia.Quatatia.Park.Messages
{
    /// <summary>
    /// Published once a park and all its entities are loaded.
    /// </summary>
    public class CompleteParkHandledMessage : MessageBase
    {
        public CompleteParkHandledMessage(object sender) : base(sender)
        {
        }
    }
}
