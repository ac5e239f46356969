namespace GalsaNia.Quatatia.Park
{
    /// <summary>
    /// The definition of one visual element (a sprite or prefab) of an entity.
    /// </summary>
    public class VisualElementDefinition
    {
    }
}
