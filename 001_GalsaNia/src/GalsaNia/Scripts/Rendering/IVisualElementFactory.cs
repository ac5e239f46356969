/*
 * Creates a visual element on a game object from a resource pack, sprite name, suffix, flip flag
 * and entity.
 */
namespace GalsaNia.Scripts.Rendering
{
    using System;
    using GalsaNia.Quatatia.Park;

    public interface IVisualElementFactory
    {
        void CreateVisualElement(UnityEngine.GameObject gameObject, String resourcePack, Boolean flipped, VisualElementDefinition element, String spriteName, String suffix, GalsaNia.Core.Game.Entities.GameEntity entity);
    }
}
