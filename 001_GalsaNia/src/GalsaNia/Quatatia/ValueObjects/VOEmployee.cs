/*
 * An employee placed in a park, as the server sends it. Its template id, skills and inventory are
 * included, and ParkManager fills each equipped slot with its equipment template.
 */
using System.Collections.Generic;
using GalsaNia.Quatatia.Modules.Employees;
using GalsaNia.Quatatia.Modules.Employees.Skills;
using Newtonsoft.Json;

namespace GalsaNia.Quatatia.ValueObjects
{
    public class VOEmployee : VOParkObject, IEmployee
    {
        public string employee_id;

        [JsonProperty("skills")]
        public IEnumerable<VOEmployeeSkill> Skills { get; set; }

        [JsonProperty("inventory")]
        public VOInventory Inventory { get; set; }
    }
}
