namespace GalsaNia.Quatatia.Park
{
    /// <summary>
    /// The reference from a game object definition to a component definition.
    /// </summary>
    public class GameObjectComponentRef
    {
    }
}
