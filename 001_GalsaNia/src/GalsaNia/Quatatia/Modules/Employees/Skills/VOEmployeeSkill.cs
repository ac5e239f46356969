using Newtonsoft.Json;

namespace GalsaNia.Quatatia.Modules.Employees.Skills
{
    /// <summary>
    /// A skill of an employee; LevelBuff is what the items the employee wears add to its level.
    /// </summary>
    public class VOEmployeeSkill
    {
        [JsonProperty("template")]
        public VOSkillTemplate Template;

        [JsonIgnore]
        public int LevelBuff;
    }
}
