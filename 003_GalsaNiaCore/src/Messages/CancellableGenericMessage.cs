/*
 * Message carrying a TContent payload together with a required cancel action. The action is only
 * stored, never run here, so a receiver invokes Cancel to run what the creator supplied.
 */
using System;

namespace GalsaNia.Core.Messages
{
    /// <summary>
    /// Generic message carrying some content and an action to cancel it.
    /// </summary>
    public class CancellableGenericMessage<TContent> : MessageBase
    {
        public CancellableGenericMessage(object sender, TContent content, Action cancelAction)
            : base(sender)
        {
            // Rejected up front so Cancel is non-null right after construction.
            if (cancelAction == null) throw new ArgumentNullException("cancelAction");

            Content = content;
            Cancel = cancelAction;
        }

        public Action Cancel
        {
            get;
            protected set;
        }

        public TContent Content
        {
            get;
            protected set;
        }
    }

}
