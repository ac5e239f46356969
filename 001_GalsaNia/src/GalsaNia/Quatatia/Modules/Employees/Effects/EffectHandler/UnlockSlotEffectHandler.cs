using System.Linq;
using GalsaNia.Quatatia.Modules.Employees.Commands;

namespace GalsaNia.Quatatia.Modules.Employees.Effects.EffectHandler
{
    public class UnlockSlotEffectHandler : IEffectHandler
    {
        /// <summary>
        /// Left empty, so a slot is only unlocked on a later equip, never for clothing already worn
        /// on first use.
        /// </summary>
        public void InitializeEffect(IEmployee employee, IEmployeeEffect effect)
        {
        }

        public void ActivateEffect(IEmployee employee, IEmployeeEffect effect)
        {
            // Only uncategorised locked slots qualify; with none left the effect silently does
            // nothing.
            var slot = employee.Inventory.Slots.FirstOrDefault(s => s.Locked && s.Categories.Count() == 0);
            if (slot != null)
            {
                UnlockInventorySlot command = new UnlockInventorySlot(slot, employee.Inventory);
                command.Execute();
            }
        }

        public void DeactivateEffect(IEmployee employee, IEmployeeEffect effect)
        {
            // Relocks the last unlocked uncategorised slot, which need not be the one this effect
            // unlocked.
            var slot = employee.Inventory.Slots.LastOrDefault(s => !s.Locked && s.Categories.Count() == 0);
            if (slot != null)
            {
                LockInventorySlotCommand command = new LockInventorySlotCommand(slot, employee.Inventory);
                command.Execute();
            }
        }
    }
}
