using GalsaNia.Quatatia.Modules.Items.Equipment;

namespace GalsaNia.Quatatia.ValueObjects.ExtensionData
{
    /// <summary>
    /// What a specific equipment manager reads from an equipment item's data.
    /// </summary>
    public interface IEquipmentTemplateExtension
    {
        /// <summary>
        /// The template the extension belongs to; set when it is added to the template.
        /// </summary>
        IEquipmentTemplate EquipmentTemplate { get; set; }
    }
}
