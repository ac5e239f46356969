namespace GalsaNia.Quatatia.ValueObjects
{
    /// <summary>
    /// The template of a building.
    /// </summary>
    public class VOBuildingTemplate : VOParkObjectTemplate
    {
    }
}
