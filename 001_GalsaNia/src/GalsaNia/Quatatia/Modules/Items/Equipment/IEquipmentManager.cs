using GalsaNia.Core.Application;

namespace GalsaNia.Quatatia.Modules.Items.Equipment
{
    public interface IEquipmentManager : IInitializable
    {
        /// <summary>
        /// The manager reads its part of every equipment item's data.
        /// </summary>
        void AddSpecificManager(SpecificEquipmentManager manager);

        /// <summary>
        /// Null for an unknown item.
        /// </summary>
        IEquipmentTemplate GetTemplate(string productId);
    }
}
