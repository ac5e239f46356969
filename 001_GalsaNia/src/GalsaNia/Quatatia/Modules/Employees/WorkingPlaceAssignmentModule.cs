using System.Collections.Generic;

namespace GalsaNia.Quatatia.Modules.Employees
{
    /// <summary>
    /// The employees assigned to a working place who are still on their way to it.
    /// </summary>
    public class WorkingPlaceAssignmentModule
    {
        private readonly List<string> _walkingEmployees;

        public WorkingPlaceAssignmentModule(List<string> walkingEmployees)
        {
            _walkingEmployees = walkingEmployees;
        }

        public bool HasWalkingEmployees
        {
            get { return _walkingEmployees.Count > 0; }
        }
    }
}
