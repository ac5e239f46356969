/*
 * Creates a reward building entity and sends its placement to the server. After the base creation
 * step, ExecuteCommand reads the building module's production slots, and AddTransferData sends
 * their ids next to prototype, cell, rotation, scale and forced id.
 */
using System.Collections.Generic;
using GalsaNia.Quatatia.Modules.Items;
using GalsaNia.Quatatia.Modules.Items.Production;
using GalsaNia.Quatatia.Modules.Mongo;
using GalsaNia.Core.Service;
using GalsaNia.Quatatia.Park;
using GalsaNia.Quatatia.Park.Commands;
using GalsaNia.Quatatia.Park.Messages;
using GalsaNia.Quatatia.WebServices.Batches;
using Upgame.Modules.Container;

namespace Alvario.Stonies.Modules.PendingRewards
{
	internal class GrantBuildingRewardCommand : CreateEntityCommand
	{
		/// <summary>
		/// Set by ExecuteCommand and sent as production_slot_ids; null until ExecuteCommand has
		/// run.
		/// </summary>
		private List<MongoId> _productionSlotIds;

		public GrantBuildingRewardCommand(string name, ParkObjectDataProvider entity, string sound = null) : base(name, entity, sound)
		{
		}

		public override string CommandName { get { return "createRewardBuilding"; } }

		protected override void ExecuteCommand()
		{
			base.ExecuteCommand();
			var building = _entity.Owner.GetModule<BuildingDataProvider>();
			// ConvertAll keeps the slot order, so the ids line up index for index with
			// production_slots.
			_productionSlotIds = building.Data.production_slots.ConvertAll(s => s.Id);
		}

		protected override void AddTransferData(Dictionary<string, object> data)
		{
			data.Add("prototype_id", _entity.Template.id);
			data.Add("cell_x", _entity.Data.cell_x);
			data.Add("cell_y", _entity.Data.cell_y);
			data.Add("rotation", _entity.Data.Rotation);
			data.Add("scale", _entity.Data.Scale);
			data.Add("forced_id", NewId);
			data.Add("production_slot_ids", _productionSlotIds);
		}

		public override void ActionDone(ExecutionBatchResult result)
		{
			base.ActionDone(result);
			var buildingData = _entity.Owner.GetModule<BuildingDataProvider>();
			if (buildingData != null) {
			}
		}
	}
}
