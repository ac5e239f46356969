/*
 * Holds the effects parsed from one equipment template's data, along with a settable reference to
 * an equipment template.
 */
using System.Collections.Generic;
using GalsaNia.Quatatia.Modules.Items.Equipment;

namespace GalsaNia.Quatatia.Modules.Employees.Effects.Exteinsions
{
    public class VOEmployeEffectsTemplate : IEmployeeEffectsTemplate
    {
        public IEnumerable<IEmployeeEffect> Effects { get; set; }
        public IEquipmentTemplate EquipmentTemplate { get; set; }
    }
}
