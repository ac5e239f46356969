/*
 * Shows an event building's info panel: title, icon, current stage, description, the rewards
 * possible at the current upgrade stage, and a countdown to the next charge. Init sets up the
 * reward list, gets the building data module, subscribes to upgrade-change messages and then calls
 * Refresh. OnEnable and each upgrade message run Refresh again, while each tick only rewrites the
 * time label. Refresh asks the event module whether the event still runs, which decides whether
 * the upgrade button or the time info is visible. OnShowUpgradeWindow hides the panel and
 * publishes a navigation message that opens the upgrade window for the same building.
 */
using GalsaNia.Core.Service;
using GalsaNia.Quatatia.Helper;
using GalsaNia.Quatatia.Modules.Info.Scripts;
using GalsaNia.Quatatia.Modules.Items.Products;
using GalsaNia.Quatatia.Modules.Rewards;
using GalsaNia.Quatatia.Modules.Rewards.Scripts;
using GalsaNia.Quatatia.Modules.Upgrades;
using GalsaNia.Quatatia.Park;
using GalsaNia.Quatatia.Services;
using GalsaNia.Quatatia.User;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

namespace GalsaNia.Quatatia.Modules.EventBuildings
{
  public class EventBuildingIngameInfo : IngameInfoWithTimer
  {
    private BuildingDataProvider _dataProvider;
    private VOUpgrade _upgrade;
    private ListProvider<IReward, RewardViewModel> _listContentProvider;
    /// <summary>
    /// Guards OnEnable, because Refresh needs the data provider and list provider that only Init
    /// assigns.
    /// </summary>
    private bool _isInitialized;
    private VOUpgradeReward _currentUpgradeReward;
    public Text TitleText;
    public Image Icon;
    public ListConfig ListConfig;
    public Text CurrentStageText;
    public Text Description;
    public Button UpgradeButton;
    public GameObject TimeInfo;
    private bool _hasMaxUpgrade;
    private IUserManager _userManager;
    private bool _mayUpgrade;

    protected override bool IgnoreAlwaysShow
    {
      get { return true; }
    }

    public override void Init()
    {
      base.Init();
      this._userManager = ServiceLocator.Instance.GetService<IUserManager>();
      // Created only once and reused if Init runs again; UpdateReward fills each row's view model.
      if(this._listContentProvider == null)
        this._listContentProvider = new ListProvider<IReward, RewardViewModel>(this.ListConfig)
        {
          UpdateDelegate = this.UpdateReward
        };
      this._dataProvider = this.Entity.GetModule<BuildingDataProvider>();
      this._doScale = false;
      this.AddSubscribtionForCleanup(this._messageBus.Subscribe<UpgradeChangedMessage>(this.OnUpgradeChanged));
      this._isInitialized = true;
      this.Refresh();
    }

    public void OnEnable()
    {
      if(!this._isInitialized)
        return;
      Refresh();
    }

    protected override void OnTick()
    {
      base.OnTick();
      RefreshTime();
    }
    private void Refresh()
    {
      var module = Entity.GetModule<EventBuildingModule>();
      _mayUpgrade = module.IsEventRunning;
      // Max upgrade is reached when the stage index is at or past the template count, e.g. 3
      // templates and stage 3 gives true and the button becomes non-interactive.
      _hasMaxUpgrade = Entity.GetModule<UpgradeModule>().Templates.Count() <= _dataProvider.Data.UpgradeStage;
      // The countdown and the upgrade button are mutually exclusive: the button shows while the
      // event runs, the countdown otherwise.
      TimeInfo.SetActive(!_mayUpgrade);
      UpgradeButton.interactable = !_hasMaxUpgrade;
      UpgradeButton.gameObject.SetActive(_mayUpgrade);
      RefreshTime();
      // The stored stage is zero-based, so stage 0 is displayed as 1.
      CurrentStageText.text = Loca.Get("upgrade_building_stage") + " " + (_dataProvider.Data.UpgradeStage + 1);
      // Picks the reward entry whose UpgradeStage equals the building's current stage.
      _currentUpgradeReward = _dataProvider.Template.UpgradeRewards.Find(uR => uR.UpgradeStage == _dataProvider.Data.UpgradeStage);
      _listContentProvider.UpdateData(_currentUpgradeReward.PossibleRewards.Cast<IReward>());
      TitleText.text = Loca.Get("construction_plan_" + _dataProvider.Template.construction_plan_id + "_name");
      Icon.sprite = IconUtils.GetIcon("upgrades/upgrade_" + _dataProvider.Data.building_id + "_" + _dataProvider.Data.UpgradeStage);
      if(_mayUpgrade)
      {
        Description.text = Loca.Get("event_upgrade_info");
      }
      else
      {
        Description.text = Loca.Get("upgrade_" + _dataProvider.Data.building_id + "_" + _dataProvider.Data.UpgradeStage + "_description");
      }
    }

    private void RefreshTime()
    {
      // A missing charge time shows the same text as an elapsed one.
      if(_dataProvider.Data.EventBuildingSlot.next_charge_time != null)
      {
        float remainingTime = _dataProvider.Data.EventBuildingSlot.next_charge_time.GetRemainingSeconds();
        // Zero or negative remaining seconds fall back to the "less than a minute" text instead of
        // a formatted span.
        TimeLabel.text = remainingTime > 0f ? DateUtils.timeSpanString(remainingTime, false) : Loca.Get("less_than_a_minute");
      }
      else
      {
        TimeLabel.text = Loca.Get("less_than_a_minute");
      }
    }
    private void UpdateReward(RewardViewModel vm, IReward data)
    {
      vm.Reward = data; 
      // Rewards above the user's evo level stay listed but are marked disabled.
      if(vm.Reward.GetEvolevel() > _userManager.User.EvoLevel)
      {
        vm.MarkDisabled();
      }
    }
    
    public void OnShowUpgradeWindow()
    {
      this.Hide(false);
      ServiceLocator.Instance.GetService<Core.Messages.IMessageBus>()
        .Publish<Navigate>(new Navigate(this, typeof(UpgradeWindow), NavigateAction.Show, WindowMode.RessourcesUsable,
          new UpgradeWindowAction(_dataProvider, false), true));
    }

    /// <summary>
    /// The message isn't inspected, so any upgrade change triggers a full refresh.
    /// </summary>
    private void OnUpgradeChanged(UpgradeChangedMessage msg)
    {
      Refresh();    
    }
  }
}
