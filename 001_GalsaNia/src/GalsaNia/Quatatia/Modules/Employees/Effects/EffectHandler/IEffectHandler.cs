namespace GalsaNia.Quatatia.Modules.Employees.Effects.EffectHandler
{
    /// <summary>
    /// Applies effects of one kind to an employee: InitializeEffect for an item already worn,
    /// ActivateEffect when it is put on, DeactivateEffect, the inverse, when it is taken off.
    /// </summary>
    public interface IEffectHandler
    {
        void InitializeEffect(IEmployee employee, IEmployeeEffect effect);

        void ActivateEffect(IEmployee employee, IEmployeeEffect effect);

        void DeactivateEffect(IEmployee employee, IEmployeeEffect effect);
    }
}
