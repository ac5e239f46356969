namespace GalsaNia.Quatatia.Park
{
    /// <summary>
    /// The definition of one component attached to an entity's game object.
    /// </summary>
    public class GameObjectComponentDefinition
    {
    }
}
