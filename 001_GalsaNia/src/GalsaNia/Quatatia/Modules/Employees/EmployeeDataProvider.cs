/*
 * Data provider for an employee entity, which hands out its data typed as VOEmployee.
 */
using GalsaNia.Quatatia.Park;
using GalsaNia.Quatatia.ValueObjects;

namespace GalsaNia.Quatatia.Modules.Employees
{
    public class EmployeeDataProvider : ParkObjectDataProvider
    {
        public EmployeeDataProvider(VOEmployee data, VOParkObjectTemplate template) : base(data, template)
        {
        }

        /// <summary>
        /// Hides the base Data so callers get a VOEmployee without casting it themselves.
        /// </summary>
        public new VOEmployee Data
        {
            get { return (VOEmployee)base.Data; }
        }
    }
}
