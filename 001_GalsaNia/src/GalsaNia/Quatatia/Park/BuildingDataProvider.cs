/*
 * Presents a building's park object data and template as their building types. The casts run on
 * every read and throw InvalidCastException if the stored objects are of another type.
 */
using GalsaNia.Quatatia.ValueObjects;

namespace GalsaNia.Quatatia.Park
{
    public class BuildingDataProvider : ParkObjectDataProvider
    {
        public BuildingDataProvider(VOBuilding data, VOParkObjectTemplate template) : base(data, template)
        {
        }

        public new VOBuilding Data
        {
            get { return (VOBuilding)base.Data; }
        }

        public new VOBuildingTemplate Template
        {
            get { return (VOBuildingTemplate)base.Template; }
        }
    }
}
