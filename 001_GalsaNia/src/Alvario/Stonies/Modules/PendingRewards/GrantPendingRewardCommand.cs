/*
 * Creates a reward decoration entity, sends its placement with a forced id, and applies the
 * server's reply to decoration state. ExecuteCommand sets a provisional next charge time 60
 * seconds ahead. ActionDone parses the batch result into a CreateDecorationResult and copies
 * charge time, next rewards and use count onto the owner's decoration module. When no module is
 * reachable, it copies them instead onto the decoration that IContainerManager finds in the cave.
 */
using System.Collections.Generic;
using GalsaNia.Core.Service;
using static GalsaNia.Core.WebServices.RemoteServices;
using GalsaNia.Quatatia.Helper;
using GalsaNia.Quatatia.Modules.Decoration;
using GalsaNia.Quatatia.Modules.Decoration.VO;
using GalsaNia.Quatatia.Modules.Rewards;
using GalsaNia.Quatatia.Park;
using GalsaNia.Quatatia.Park.Commands;
using GalsaNia.Quatatia.WebServices.Batches;
using Upgame.Modules.Container;

namespace Alvario.Stonies.Modules.PendingRewards
{
	public class GrantPendingRewardCommand : CreateEntityCommand
	{
		/// <summary>
		/// Cached in ExecuteCommand; ActionDone passes it to the cave lookup when the owner's
		/// module is not reachable.
		/// </summary>
		private DecorationDataProvider _decorationDataProvider;

		public GrantPendingRewardCommand(string name, ParkObjectDataProvider entity, string sound = null) : base(name, entity, sound)
		{
		}

		protected override void AddTransferData(Dictionary<string, object> data)
		{
			data.Add("prototype_id", _entity.Template.id);
			data.Add("cell_x", _entity.Data.cell_x);
			data.Add("cell_y", _entity.Data.cell_y);
			data.Add("rotation", _entity.Data.Rotation);
			data.Add("scale", _entity.Data.Scale);
			data.Add("forced_id", NewId);
		}

		public override string CommandName { get { return "createRewardDecoration"; } }

		protected override void ExecuteCommand()
		{
			base.ExecuteCommand();
			_decorationDataProvider = _entity.Owner.GetModule<DecorationDataProvider>();
			if (_decorationDataProvider != null) {
				// Provisional value from a delta of 60; ActionDone overwrites it with the server's
				// charge time.
				_decorationDataProvider.Data.next_charge_time = EpochTime.FromDelta(60);
			}
		}

		public override void ActionDone(ExecutionBatchResult result)
		{
			base.ActionDone(result);
			// Update decoration module or deco in cave
			DecorationDataProvider module = null;
			// Either _entity or its Owner may be null here, in which case module stays null and
			// the cave path is taken.
			if (_entity != null && _entity.Owner != null) {
				module = _entity.Owner.GetModule<DecorationDataProvider>();
			}
			var resultVO = new CreateDecorationResult();
			// Fills resultVO from the string form of result.data.
			Converter.PopulateObject(resultVO, result.data.ToString());
			if (module != null) {
				module.Data.next_charge_time = resultVO.NextChargeTime;
				module.Data.next_rewards = resultVO.NextRewards;
				module.Data.times_used = resultVO.TimesUsed;
			} else {
				// Cave entries get only charge time and next rewards; times_used is not copied.
				var cave = ServiceLocator.Instance.GetService<IContainerManager>().DecoInCave(_decorationDataProvider);
				if (cave != null) {
					cave.next_charge_time = resultVO.NextChargeTime;
					cave.next_rewards = resultVO.NextRewards;
				}
			}
		}
	}
}
