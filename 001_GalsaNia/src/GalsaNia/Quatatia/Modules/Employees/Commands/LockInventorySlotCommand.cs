/*
 * When executed, this command locks an inventory slot in the client's data. It then sends the
 * inventory id and the slot's index to the server as "lockInventorySlot".
 */
using System.Collections.Generic;
using GalsaNia.Quatatia.Modules.Commands;

namespace GalsaNia.Quatatia.Modules.Employees.Commands
{
    /// <summary>
    /// Locks a slot of an employee's inventory, here and on the server.
    /// </summary>
    public class LockInventorySlotCommand : AbstractCommand
    {
        private readonly VOInventorySlot _slot;
        private readonly VOInventory _inventory;

        public LockInventorySlotCommand(VOInventorySlot slot, VOInventory inventory)
        {
            _slot = slot;
            _inventory = inventory;
        }

        public override string CommandName
        {
            get { return "lockInventorySlot"; }
        }

        protected override void ExecuteCommand()
        {
            // Only the local slot changes here. The server learns of it through the fields that
            // AddTransferData adds.
            _slot.Locked = true;
        }

        protected override void AddTransferData(Dictionary<string, object> data)
        {
            data.Add("inventory_id", _inventory.Id);
            // The slot is found by reference in Slots, so a slot from another list gives -1.
            data.Add("slot", _inventory.Slots.IndexOf(_slot));
        }
    }
}
