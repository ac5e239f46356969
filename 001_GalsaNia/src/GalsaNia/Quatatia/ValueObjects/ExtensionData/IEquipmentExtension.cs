namespace GalsaNia.Quatatia.ValueObjects.ExtensionData
{
    /// <summary>
    /// What a specific equipment manager keeps for one piece of equipment.
    /// </summary>
    public interface IEquipmentExtension
    {
    }
}
