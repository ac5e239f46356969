/*
 * Takes a decoration out of the own park. Locally it drops the decoration's data from the park's
 * time-skip decoration list and its entity from the entity manager. The base command then sends
 * the decoration's instance id to the server.
 */
using System.Collections.Generic;
using GalsaNia.Core.Service;
using GalsaNia.Quatatia.Modules.Commands;
using GalsaNia.Quatatia.Park;

namespace GalsaNia.Quatatia.Modules.Decoration.Commands
{
    /// <summary>
    /// Takes a decoration out of the own park.
    /// </summary>
    public class RemoveDecorationCommand : AbstractCommand
    {
        private readonly DecorationDataProvider _deco;

        public RemoveDecorationCommand(DecorationDataProvider deco)
        {
            _deco = deco;
        }

        public override string CommandName
        {
            get { return "removeDecoration"; }
        }

        protected override void ExecuteCommand()
        {
            // The own park is looked up when the command runs, not when it is created.
            var park = ServiceLocator.Instance.GetService<IInstanceManager>().Own;
            park.ParkManager.ParkData.TimeSkipDecorations.Remove(_deco.Data);
            park.EntityManager.RemoveEntity(_deco.Owner);
        }

        protected override void AddTransferData(Dictionary<string, object> data)
        {
            data.Add("decoration_instance_id", _deco.Data.id);
        }
    }
}
