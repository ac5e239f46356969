using GalsaNia.Quatatia.Modules.Decoration.Commands;
using GalsaNia.Quatatia.Modules.Decoration.VO;

namespace GalsaNia.Quatatia.Modules.Decoration
{
    /// <summary>
    /// A decoration that gives a few time skips; once they are used up it can be removed.
    /// </summary>
    public class TimeSkipDecoDataProvider : DecorationDataProvider
    {
        public TimeSkipDecoDataProvider(VODecoration data, VOTimeSkipDecoTemplate template) : base(data, template)
        {
        }

        public new VOTimeSkipDecoTemplate Template
        {
            get { return (VOTimeSkipDecoTemplate)base.Template; }
        }

        /// <summary>
        /// Takes the decoration out of the park, here and on the server.
        /// </summary>
        public void CommitEntityRemoval()
        {
            new RemoveDecorationCommand(this).Execute();
        }
    }
}
