using System.Collections.Generic;
using System.Linq;
using GalsaNia.Quatatia.Modules.Employees.Commands;

namespace GalsaNia.Quatatia.Modules.Employees.Effects.EffectHandler
{
    public class UnlockSlotEffectHandler : IEffectHandler
    {
        // One entry per slot that an effect holds unlocked; only these effects relock one.
        private readonly List<IEmployeeEffect> _unlocking = new List<IEmployeeEffect>();

        /// <summary>
        /// Unlocks nothing, so a slot is only unlocked on a later equip, never for clothing already
        /// worn on first use; that clothing's slot was unlocked when it was put on.
        /// </summary>
        public void InitializeEffect(IEmployee employee, IEmployeeEffect effect)
        {
            _unlocking.Add(effect);
        }

        public void ActivateEffect(IEmployee employee, IEmployeeEffect effect)
        {
            // Only uncategorised locked slots qualify; with none left the effect does nothing, and
            // its removal relocks nothing either.
            var slot = employee.Inventory.Slots.FirstOrDefault(s => s.Locked && s.Categories.Count() == 0);
            if (slot != null)
            {
                UnlockInventorySlot command = new UnlockInventorySlot(slot, employee.Inventory);
                command.Execute();
                _unlocking.Add(effect);
            }
        }

        public void DeactivateEffect(IEmployee employee, IEmployeeEffect effect)
        {
            if (!_unlocking.Remove(effect))
                return;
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
