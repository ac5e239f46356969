using GalsaNia.Core.Messages;

namespace GalsaNia.Quatatia.Modules.Decoration
{
    /// <summary>
    /// One of the decoration's time skips was used.
    /// </summary>
    public class TimeskipUsedMessage : MessageBase
    {
        public TimeskipUsedMessage(object sender, TimeSkipDecoDataProvider deco) : base(sender)
        {
            Deco = deco;
        }

        public TimeSkipDecoDataProvider Deco { get; private set; }
    }
}
