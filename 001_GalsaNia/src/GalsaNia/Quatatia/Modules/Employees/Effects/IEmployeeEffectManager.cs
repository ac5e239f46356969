using GalsaNia.Core.Application;
using GalsaNia.Quatatia.Modules.Items.Equipment;

namespace GalsaNia.Quatatia.Modules.Employees.Effects
{
    public interface IEmployeeEffectManager : IInitializable
    {
        /// <summary>
        /// Applies the effects of the item the employee puts on.
        /// </summary>
        void Equip(IEmployee employee, IEquipment equipment, IEquipmentTemplate template);

        /// <summary>
        /// Takes back the effects of the item the employee takes off.
        /// </summary>
        void UnEquip(IEmployee employee, IEquipment equipment, IEquipmentTemplate template);
    }
}
