using GalsaNia.Core.Game.Entities;

namespace GalsaNia.Quatatia.Modules.Employees
{
    public interface IEmployeeManager
    {
        /// <summary>
        /// The entity of the employee in the own park.
        /// </summary>
        GameEntity GetEmployeeEntity(IEmployee employee);
    }
}
