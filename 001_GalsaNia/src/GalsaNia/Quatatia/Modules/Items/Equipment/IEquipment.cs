/*
 * Gives access to the template a piece of equipment belongs to.
 */
namespace GalsaNia.Quatatia.Modules.Items.Equipment
{
    public interface IEquipment
    {
        IEquipmentTemplate Template { get; }
    }
}
