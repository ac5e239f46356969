/*
 * Message carrying a single TContent payload; subclasses may replace Content through its protected
 * setter.
 */
namespace GalsaNia.Core.Messages
{
    /// <summary>
    /// Generic message carrying some content.
    /// </summary>
    public class GenericMessage<TContent> : MessageBase
    {
        public GenericMessage(object sender, TContent content)
            : base(sender)
        {
            Content = content;
        }

        public TContent Content
        {
            get;
            protected set;
        }
    }

}
