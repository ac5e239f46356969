/*
 * Finds an employee's game entity by searching the employee entities of the own park.
 */
using System.Linq;
using GalsaNia.Core.Game.Entities;
using GalsaNia.Core.Service;
using GalsaNia.Quatatia.Park;

namespace GalsaNia.Quatatia.Modules.Employees
{
    public class EmployeeManager : IEmployeeManager
    {
        public GameEntity GetEmployeeEntity(IEmployee employee)
        {
            // The comparison is by reference, between an interface and a class. The lookup returns
            // null when no entity holds this employee.
            return ServiceLocator.Instance.GetService<IInstanceManager>().Own.EntityManager.GetEntitiesOfType(GameEntityTypeStone.EMPLOYEES)
                .FirstOrDefault(each => each.GetModule<EmployeeDataProvider>().Data == employee);
        }
    }
}
