/*
 * A park object data provider for a decoration, whose Data property gives its data typed as
 * VODecoration.
 */
using GalsaNia.Quatatia.Modules.Decoration.VO;
using GalsaNia.Quatatia.Park;
using GalsaNia.Quatatia.ValueObjects;

namespace GalsaNia.Quatatia.Modules.Decoration
{
    public class DecorationDataProvider : ParkObjectDataProvider
    {
        public DecorationDataProvider(VODecoration data, VOParkObjectTemplate template) : base(data, template)
        {
        }

        /// <summary>
        /// The cast holds because the constructor only takes a VODecoration.
        /// </summary>
        public new VODecoration Data
        {
            get { return (VODecoration)base.Data; }
        }
    }
}
