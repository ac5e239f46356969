/*
 * Effects played when energy is used; IEnergyUser.UsageEffect picks one.
 */
namespace GalsaNia.Quatatia.Modules.Energy
{
    public enum EnergyEffects
    {
        Hammer
    }
}
