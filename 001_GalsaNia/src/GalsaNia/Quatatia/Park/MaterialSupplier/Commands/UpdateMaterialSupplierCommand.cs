/*
 * ExecuteCommand copies the entity's current cell from its spatial component into the supplier's
 * data, and AddTransferData builds the request from that data together with the instance id.
 * CommitUpdate on the data provider runs this command, so a move is stored by calling it after the
 * entity's cell has changed.
 */
using System.Collections.Generic;
using GalsaNia.Quatatia.Modules.Commands;

namespace GalsaNia.Quatatia.Park.MaterialSupplier.Commands
{
    /// <summary>
    /// Stores a material supplier's new position in its data and on the server.
    /// </summary>
    public class UpdateMaterialSupplierCommand : AbstractCommand
    {
        private readonly MaterialSupplierDataProvider _supplier;

        public UpdateMaterialSupplierCommand(MaterialSupplierDataProvider supplier)
        {
            _supplier = supplier;
        }

        public override string CommandName
        {
            get { return "updateMaterialSupplier"; }
        }

        protected override void ExecuteCommand()
        {
            _supplier.Data.cell_x = _supplier.Owner.Spatial.Cell.X;
            _supplier.Data.cell_y = _supplier.Owner.Spatial.Cell.Y;
        }

        protected override void AddTransferData(Dictionary<string, object> data)
        {
            // Reads the cell from Data, not Spatial, so it sends the position that was last stored
            // there.
            data.Add("material_supplier_instance_id", _supplier.Data.id);
            data.Add("cell_x", _supplier.Data.cell_x);
            data.Add("cell_y", _supplier.Data.cell_y);
        }
    }
}
