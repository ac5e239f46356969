namespace GalsaNia.Quatatia.Modules.Effects
{
    /// <summary>
    /// An effect that the effect system plays when it receives an EffectMessage.
    /// </summary>
    public interface IVisualEffect
    {
    }
}
