using System.Collections.Generic;
using GalsaNia.Core.Service;
using GalsaNia.Quatatia.Helper;
using GalsaNia.Quatatia.Modules.Commands;
using GalsaNia.Quatatia.Modules.Items.Products;
using GalsaNia.Quatatia.Modules.Rewards;
using GalsaNia.Quatatia.Park;
using GalsaNia.Quatatia.WebServices.Batches;
using static GalsaNia.Core.WebServices.RemoteServices;

namespace GalsaNia.Quatatia.Modules.EventBuildings.commands
{
  /// <summary>
  /// Collects an event building's rewards: the products go to the warehouse, the building charges
  /// again for its stage's charge time, and the server's reply brings the next rewards.
  /// </summary>
  public class CollectEventBuildingRewardCommand : AbstractCommand
  {
    private readonly BuildingDataProvider _building;

    public CollectEventBuildingRewardCommand(BuildingDataProvider building)
    {
      _building = building;
    }

    public override string CommandName
    {
      get { return "collectEventBuildingReward"; }
    }

    protected override void ExecuteCommand()
    {
      var slot = _building.Data.EventBuildingSlot;
      var productManager = ServiceLocator.Instance.GetService<IProductManager>();
      foreach (var reward in slot.next_rewards)
        if (reward.Type == RewardType.Product)
          productManager.ChangeAmount(reward.Params["product_id"], int.Parse(reward.Params["amount"]));
      slot.next_rewards = new List<VOReward>();
      slot.times_used++;
      var stage = _building.Template.UpgradeRewards.Find(each => each.UpgradeStage == _building.Data.UpgradeStage);
      slot.next_charge_time = EpochTime.FromDelta(stage.ChargeTime);
    }

    protected override void AddTransferData(Dictionary<string, object> data)
    {
      data.Add("building_instance_id", _building.Data.id);
    }

    /// <summary>
    /// The reply holds the slot's next charge time, next rewards and use count.
    /// </summary>
    public override void ActionDone(ExecutionBatchResult result)
    {
      Converter.PopulateObject(_building.Data.EventBuildingSlot, result.data.ToString());
    }
  }
}
