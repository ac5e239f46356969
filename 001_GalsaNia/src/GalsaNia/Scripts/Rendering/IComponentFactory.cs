/*
 * Adds a component to a game object from a component definition and reference for a game entity.
 */
namespace GalsaNia.Scripts.Rendering
{
    using GalsaNia.Quatatia.Park;

    public interface IComponentFactory
    {
        void CreateComponent(UnityEngine.GameObject gameObject, GalsaNia.Core.Game.Entities.GameEntity entity, GameObjectComponentDefinition component, GameObjectComponentRef componentref);
    }
}
