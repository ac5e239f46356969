/*
 * This command is the counterpart of LockInventorySlotCommand: it clears the slot's lock flag
 * locally and sends the server "unlockInventorySlot" with the same inventory id and slot index.
 */
using System.Collections.Generic;
using GalsaNia.Quatatia.Modules.Commands;

namespace GalsaNia.Quatatia.Modules.Employees.Commands
{
    /// <summary>
    /// Unlocks a slot of an employee's inventory, here and on the server.
    /// </summary>
    public class UnlockInventorySlot : AbstractCommand
    {
        private readonly VOInventorySlot _slot;
        private readonly VOInventory _inventory;

        public UnlockInventorySlot(VOInventorySlot slot, VOInventory inventory)
        {
            _slot = slot;
            _inventory = inventory;
        }

        public override string CommandName
        {
            get { return "unlockInventorySlot"; }
        }

        protected override void ExecuteCommand()
        {
            // This sets the flag without checking it, so unlocking a slot that is already free
            // still sends the command.
            _slot.Locked = false;
        }

        protected override void AddTransferData(Dictionary<string, object> data)
        {
            data.Add("inventory_id", _inventory.Id);
            // The index comes from the slot's position in Slots, found by reference.
            data.Add("slot", _inventory.Slots.IndexOf(_slot));
        }
    }
}
