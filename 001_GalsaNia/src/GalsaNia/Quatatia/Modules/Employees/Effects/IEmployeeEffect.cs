/*
 * One effect of an item: its kind and its strength.
 */
namespace GalsaNia.Quatatia.Modules.Employees.Effects
{
    public interface IEmployeeEffect
    {
        EmployeeEffectType Type { get; }

        float Value { get; }
    }
}
