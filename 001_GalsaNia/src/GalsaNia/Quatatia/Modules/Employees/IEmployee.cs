/*
 * What the game reads from an employee: its skills and its inventory.
 */
using System.Collections.Generic;
using GalsaNia.Quatatia.Modules.Employees.Skills;

namespace GalsaNia.Quatatia.Modules.Employees
{
    public interface IEmployee
    {
        IEnumerable<VOEmployeeSkill> Skills { get; }

        VOInventory Inventory { get; }
    }
}
