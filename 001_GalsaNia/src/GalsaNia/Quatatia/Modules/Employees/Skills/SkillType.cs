/*
 * The skill kinds, read from JSON by name. NONE is the first member, so it is the default value.
 */
namespace GalsaNia.Quatatia.Modules.Employees.Skills
{
    public enum SkillType
    {
        NONE,
        HARVEST_FOOD,
        HARVEST_MATERIAL,
        PRODUCE,
        CONSTRUCT,
        WISDOM_SCIENCE,
        WISDOM_RELIGION,
        FARMING_STOCKS,
        FARMING_CROPS,
        HUNTING_WEAPONS
    }
}
