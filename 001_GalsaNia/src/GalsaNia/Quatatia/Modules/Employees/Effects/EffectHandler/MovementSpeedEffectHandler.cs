using GalsaNia.Assets.Scripts.Actors;
using GalsaNia.Core.Service;
using GalsaNia.Quatatia.Modules.Agents;

namespace GalsaNia.Quatatia.Modules.Employees.Effects.EffectHandler
{
    /// <summary>
    /// Changes the employee's walking speed by the effect's value times its speed without effects
    /// (0.5 makes it walk half as fast again); deactivation takes the same amount off.
    /// </summary>
    public class MovementSpeedEffectHandler : IEffectHandler
    {
        private readonly float _defaultMovementSpeed;

        public MovementSpeedEffectHandler(float defaultMovementSpeed)
        {
            _defaultMovementSpeed = defaultMovementSpeed;
        }

        public void InitializeEffect(IEmployee employee, IEmployeeEffect effect)
        {
            ActivateEffect(employee, effect);
        }

        public void ActivateEffect(IEmployee employee, IEmployeeEffect effect)
        {
            Controller(employee).DefaultMovementSpeed += _defaultMovementSpeed * effect.Value;
        }

        public void DeactivateEffect(IEmployee employee, IEmployeeEffect effect)
        {
            Controller(employee).DefaultMovementSpeed -= _defaultMovementSpeed * effect.Value;
        }

        private static IActorController Controller(IEmployee employee)
        {
            return ServiceLocator.Instance.GetService<IEmployeeManager>().GetEmployeeEntity(employee).GetModule<AgentModule>().Controller;
        }
    }
}
