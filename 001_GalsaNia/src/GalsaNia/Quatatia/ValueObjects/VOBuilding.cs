using System.Collections.Generic;
using GalsaNia.Quatatia.Modules.Items.Production;

namespace GalsaNia.Quatatia.ValueObjects
{
    public class VOBuilding : VOParkObject
    {
        public string building_id;
        public bool charged;
        public string extension_id;
        public List<VOProductionSlot> production_slots = new List<VOProductionSlot>();
    }
}
