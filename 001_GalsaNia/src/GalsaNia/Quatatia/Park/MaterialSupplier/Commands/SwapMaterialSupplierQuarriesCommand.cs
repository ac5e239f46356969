/*
 * ExecuteCommand exchanges the two suppliers' quarry counts through a temporary: for example, 3
 * and 5 become 5 and 3, and passing the same supplier twice changes nothing. The transfer data
 * carries only the two instance ids, not the counts.
 */
using System.Collections.Generic;
using GalsaNia.Quatatia.Modules.Commands;

namespace GalsaNia.Quatatia.Park.MaterialSupplier.Commands
{
    /// <summary>
    /// Swaps the quarries left of two material suppliers, here and on the server.
    /// </summary>
    public class SwapMaterialSupplierQuarriesCommand : AbstractCommand
    {
        private readonly MaterialSupplierDataProvider _from;
        private readonly MaterialSupplierDataProvider _to;

        public SwapMaterialSupplierQuarriesCommand(MaterialSupplierDataProvider from, MaterialSupplierDataProvider to)
        {
            _from = from;
            _to = to;
        }

        public override string CommandName
        {
            get { return "swapMaterialSupplierQuarries"; }
        }

        protected override void ExecuteCommand()
        {
            // Saved before the first write, which would otherwise overwrite _from's count.
            var quarries = _from.QuarriesLeft;
            _from.QuarriesLeft = _to.QuarriesLeft;
            _to.QuarriesLeft = quarries;
        }

        protected override void AddTransferData(Dictionary<string, object> data)
        {
            data.Add("from_instance_id", _from.Data.id);
            data.Add("to_instance_id", _to.Data.id);
        }
    }
}
