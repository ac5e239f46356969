using System.Collections.Generic;
using GalsaNia.Quatatia.ValueObjects.ExtensionData;

namespace GalsaNia.Quatatia.Modules.Employees.Effects.Exteinsions
{
    /// <summary>
    /// The effects an item has on the employee wearing it.
    /// </summary>
    public interface IEmployeeEffectsTemplate : IEquipmentTemplateExtension
    {
        IEnumerable<IEmployeeEffect> Effects { get; }
    }
}
