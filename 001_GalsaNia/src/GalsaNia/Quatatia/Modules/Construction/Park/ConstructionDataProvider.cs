using GalsaNia.Quatatia.Park;
using GalsaNia.Quatatia.ValueObjects;

namespace GalsaNia.Quatatia.Modules.Construction.Park
{
    /// <summary>
    /// The server data and template of a construction site's entity.
    /// </summary>
    public class ConstructionDataProvider : ParkObjectDataProvider
    {
        public ConstructionDataProvider(VOParkObject data, VOParkObjectTemplate template) : base(data, template)
        {
        }
    }
}
