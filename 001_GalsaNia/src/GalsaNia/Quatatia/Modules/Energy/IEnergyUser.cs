namespace GalsaNia.Quatatia.Modules.Energy
{
    /// <summary>
    /// An entity that the energy tool can be used on.
    /// </summary>
    public interface IEnergyUser
    {
        UseEnergyAllowance MayUseEnergy { get; }
        float EnergyNeeded { get; }
        int RequiredEvoLevel { get; }
        void EnergyUsed(float energyBefore, float energyNeeded);
        void PlaySoundEffect();
        EnergyEffects UsageEffect { get; }
    }
}
