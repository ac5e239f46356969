/*
 * A skill template whose type StringEnumConverter reads from the SkillType member's name.
 */
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;

namespace GalsaNia.Quatatia.Modules.Employees.Skills
{
    public class VOSkillTemplate
    {
        [JsonConverter(typeof(StringEnumConverter))]
        public SkillType skill_type;
    }
}
