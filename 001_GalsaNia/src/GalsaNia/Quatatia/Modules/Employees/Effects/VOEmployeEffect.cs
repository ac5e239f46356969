/*
 * One parsed employee effect: its type and numeric value.
 */
using System;

namespace GalsaNia.Quatatia.Modules.Employees.Effects
{
    public class VOEmployeEffect : IEmployeeEffect
    {
        public EmployeeEffectType Type { get; set; }

        public float Value { get; set; }
    }
}
