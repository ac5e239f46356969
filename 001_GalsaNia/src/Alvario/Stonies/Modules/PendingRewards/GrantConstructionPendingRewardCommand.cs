/*
 * Creates a reward construction entity and sends its placement to the server. Unlike the
 * decoration and building commands, it takes cell, rotation and scale from the owner's current
 * spatial state rather than from the entity's stored cell_x, cell_y, rotation and scale fields.
 */
using System.Collections.Generic;
using GalsaNia.Core.Service;
using GalsaNia.Quatatia.Modules.Construction.Park;
using GalsaNia.Quatatia.Modules.Decoration;
using GalsaNia.Quatatia.Modules.Decoration.VO;
using GalsaNia.Quatatia.Modules.Rewards;
using GalsaNia.Quatatia.Park;
using GalsaNia.Quatatia.Park.Commands;
using GalsaNia.Quatatia.WebServices.Batches;
using Upgame.Modules.Container;

namespace Alvario.Stonies.Modules.PendingRewards
{
	public class GrantConstructionPendingRewardCommand : CreateEntityCommand
	{
		private string _constructionId;

		public GrantConstructionPendingRewardCommand(string name, ParkObjectDataProvider entity, string sound = null) : base(name, entity, sound)
		{
		}

		public override string CommandName { get { return "createRewardConstruction"; } }

		protected override void ExecuteCommand()
		{
			base.ExecuteCommand();
			var construction = _entity.Owner.GetModule<ConstructionDataProvider>();
		}

		protected override void AddTransferData(Dictionary<string, object> data)
		{
			data.Add("prototype_id", _entity.Template.id);
			// Position comes from Owner.Spatial, so any move made to the owner before transfer is
			// what gets sent.
			data.Add("cell_x", _entity.Owner.Spatial.Cell.X);
			data.Add("cell_y", _entity.Owner.Spatial.Cell.Y);
			data.Add("rotation", _entity.Owner.Spatial.Rotation);
			data.Add("scale", _entity.Owner.Spatial.Scale);
			// NewId comes from the base command and is sent under forced_id.
			data.Add("forced_id", NewId);
		}

		public override void ActionDone(ExecutionBatchResult result)
		{
			base.ActionDone(result);
		}
	}
}
