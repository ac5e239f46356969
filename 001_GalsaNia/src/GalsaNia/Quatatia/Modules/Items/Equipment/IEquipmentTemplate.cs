using GalsaNia.Quatatia.ValueObjects.ExtensionData;

namespace GalsaNia.Quatatia.Modules.Items.Equipment
{
    /// <summary>
    /// An equipment item with what the specific equipment managers read from its data; each
    /// extension is read once and the same object is returned every time.
    /// </summary>
    public interface IEquipmentTemplate
    {
        bool HasExtensionData<T>() where T : IEquipmentTemplateExtension;

        T GetExtensionData<T>() where T : IEquipmentTemplateExtension;
    }
}
