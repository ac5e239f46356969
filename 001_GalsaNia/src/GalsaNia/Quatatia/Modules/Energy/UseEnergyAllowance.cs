/*
 * Whether an IEnergyUser may take energy, and if not, why.
 */
namespace GalsaNia.Quatatia.Modules.Energy
{
    public enum UseEnergyAllowance
    {
        Allowed,
        DefaultNotAllowed,
        HigherEvoRequired
    }
}
