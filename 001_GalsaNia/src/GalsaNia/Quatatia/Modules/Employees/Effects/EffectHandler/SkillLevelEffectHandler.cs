/*
 * Adjusts an employee's skill level buff by an effect's value, using the skill whose template type
 * matches the effect type. Activation adds the value and deactivation subtracts the same truncated
 * amount, so a paired call leaves the buff where it was; initialization is treated as activation.
 */
using System.Linq;
using GalsaNia.Quatatia.Modules.Employees.Skills;

namespace GalsaNia.Quatatia.Modules.Employees.Effects.EffectHandler
{
    public class SkillLevelEffectHandler : IEffectHandler
    {
        public void InitializeEffect(IEmployee employee, IEmployeeEffect effect)
        {
            ActivateEffect(employee, effect);
        }

        public void ActivateEffect(IEmployee employee, IEmployeeEffect effect)
        {
            // Only the first skill of the mapped type is changed; if the employee has no such
            // skill, the effect is silently ignored.
            var skill = employee.Skills.FirstOrDefault(s => s.Template.skill_type == MapType(effect.Type));
            if (skill != null)
            {
                // The float value is truncated toward zero, so 2.7 adds 2 and -1.5 adds -1.
                skill.LevelBuff += (int)effect.Value;
            }
        }

        public void DeactivateEffect(IEmployee employee, IEmployeeEffect effect)
        {
            var skill = employee.Skills.FirstOrDefault(s => s.Template.skill_type == MapType(effect.Type));
            if (skill != null)
            {
                skill.LevelBuff -= (int)effect.Value;
            }
        }

        /// <summary>
        /// Effect types not listed here, such as MovementSpeed or UnlockSlot, yield NONE.
        /// </summary>
        private SkillType MapType(EmployeeEffectType type)
        {
            switch (type)
            {
                case EmployeeEffectType.HarvestFood: return SkillType.HARVEST_FOOD;
                case EmployeeEffectType.HarvestMaterial: return SkillType.HARVEST_MATERIAL;
                case EmployeeEffectType.Produce: return SkillType.PRODUCE;
                case EmployeeEffectType.Construct: return SkillType.CONSTRUCT;
                case EmployeeEffectType.WisdomScience: return SkillType.WISDOM_SCIENCE;
                case EmployeeEffectType.WisdomReligion: return SkillType.WISDOM_RELIGION;
                case EmployeeEffectType.FarmingStocks: return SkillType.FARMING_STOCKS;
                case EmployeeEffectType.FarmingCrops: return SkillType.FARMING_CROPS;
                case EmployeeEffectType.HuntingWeapons: return SkillType.HUNTING_WEAPONS;
                default: return SkillType.NONE;
            }
        }
    }
}
