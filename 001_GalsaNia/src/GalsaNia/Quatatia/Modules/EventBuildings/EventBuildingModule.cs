/*
 * Entity module for an event building: it tracks whether the linked time challenge still runs,
 * decides when the building's rewards can be collected, shows a sparkle particle effect while they
 * can, and handles clicks. The constructor looks up the event template and challenge when the slot
 * names an event, throwing if no template exists. Each simulation update caches the rendered
 * prefab and calls CheckSparkle. A click in the own park may open the info panel and then tries
 * Collect, which checks warehouse space before running the collect command. A static counter
 * tracks instances, raised in the constructor and lowered once by Dispose or the finalizer.
 */
using Alvario.Stonies.Modules.TimeChallenge;
using GalsaNia.Core.Game.Entities;
using GalsaNia.Core.Messages;
using GalsaNia.Core.Service;
using GalsaNia.Quatatia.Modules.EventBuildings.commands;
using GalsaNia.Quatatia.Modules.EventBuildings.messages;
using GalsaNia.Quatatia.Modules.Info;
using GalsaNia.Quatatia.Modules.Items.Products;
using GalsaNia.Quatatia.Modules.Rewards;
using GalsaNia.Quatatia.Modules.Upgrades;
using GalsaNia.Quatatia.Park;
using GalsaNia.Quatatia.Park.EntityModules;
using GalsaNia.Quatatia.Park.MaterialSupplier;
using GalsaNia.Quatatia.Park.Simulation;
using System;
using System.Collections.Generic;
using UnityEngine;

namespace GalsaNia.Quatatia.Modules.EventBuildings
{
  public class EventBuildingModule : IGameEntityModule, IEntityClickedModule, ISimulationListener, IDisposable
  {
    private IMessageBus _messageBus;
    private BuildingDataProvider _buildingData;
    private GameObject _gameObject;
    private ParticleSystem _sparkleEffect;
    private VOTimeChallengeTemplate _eventTemplate;
    private UpgradeBuildingChallenge _challenge;
    private bool _hasEvent;
    private bool _isEventRunning;
    private bool _disposed;

    /// <summary>
    /// Shared by all instances; Interlocked is used because finalizers can run on a separate thread
    /// from the constructor and Dispose.
    /// </summary>
    public static int InstanceCount;


    public EventBuildingModule(IMessageBus messageBus, GameEntity entity)
    {
      System.Threading.Interlocked.Increment(ref InstanceCount);
      this._messageBus = messageBus;
      this._buildingData = entity.GetModule<BuildingDataProvider>();

      // The lookup only runs when the slot has an event id, but the template and challenge are
      // fetched by the template's EventId.
      if(!string.IsNullOrEmpty(_buildingData.Data.EventBuildingSlot.event_id))
      {
        _eventTemplate = ServiceLocator.Instance.GetService<ITimeChallengeManager>().GetTemplate(_buildingData.Template.EventId);

        if(_eventTemplate != null)
        {
          // Any challenge that isn't an UpgradeBuildingChallenge becomes null, and the event then
          // counts as not running.
          _challenge = ServiceLocator.Instance.GetService<ITimeChallengeManager>().GetChallenge(_buildingData.Template.EventId) as UpgradeBuildingChallenge;

          if(_challenge != null)
          {
            // Running while remaining time minus seconds since creation is positive, e.g.
            // RemainingTime 600, created at 100 s, now 400 s: 600 - 300 = 300 > 0, so running.
            _isEventRunning = _challenge.Data.RemainingTime - (Time.realtimeSinceStartup - _challenge.Data.TimeOfCreation) > 0f;
          }

          _hasEvent = true;
        }
        else
        {
          throw new KeyNotFoundException("No template found for eventId " + _buildingData.Template.EventId);
        }
      }
    }

    /// <summary>
    /// Lowers the counter for instances never disposed; Dispose suppresses finalization, so the
    /// counter drops exactly once either way.
    /// </summary>
    ~EventBuildingModule()
    {
      System.Threading.Interlocked.Decrement(ref InstanceCount);
    }

    public void Dispose()
    {
      Dispose(true);
      GC.SuppressFinalize(this);
    }

    protected virtual void Dispose(bool explicitCall)
    {
      // A second Dispose returns here, so the counter is not decremented twice.
      if(this._disposed)
        return;

      System.Threading.Interlocked.Decrement(ref InstanceCount);

      if(_sparkleEffect != null)
      {
        GameObject.Destroy(_sparkleEffect.gameObject);
        _sparkleEffect = null;
      }

      _disposed = true;
    }

    public bool AvoidContextMenuWhenHandled
    {
      get { return true; }
    }

    public Type ContextMenu
    {
      get { return null; }
    }
    public bool IsEventRunning
    {
      get
      {
        // Without a template or a challenge the event is never running, and Collectable then
        // depends only on the charge time.
        if(_eventTemplate == null) return false;
        if(_challenge == null) return false;
        // Recomputed on every read because the remaining time shrinks continuously; Collectable
        // reads it here.
        _isEventRunning = _challenge.Data.RemainingTime - (Time.realtimeSinceStartup - _challenge.Data.TimeOfCreation) > 0f;
        return _isEventRunning;
      }
    }

    public bool EntityClicked(bool ownPark)
    {
      if(ownPark)
      {
        // The info panel opens only when nothing is collectable and no upgrade is in progress;
        // Collect is still called afterwards and does nothing unless collectable.
        if(!this.Collectable)
        {
          if(this.Owner.GetModule<UpgradeModule>().GetCurrentUpgrade() == null)
          {
            this._messageBus.Publish<ShowIngameInfoMessage>(new ShowIngameInfoMessage(this, typeof(EventBuildingIngameInfo), this.Owner, true, null));
          }
        }

        this.Collect();
        // Returning true marks the click handled; clicks in other parks return false.
        return true;
      }
      else
      {
        return false;
      }
    }


    public void Collect()
    {
      // Requires an existing sparkle, which only CheckSparkle creates during UpdateSimulation, so
      // nothing is collected before the first simulation update has shown it.
      if(this.Collectable && this._sparkleEffect != null)
      {
        if(hasEnoughWarehouseSpaceForRewards())
        {
          new CollectEventBuildingRewardCommand(this._buildingData).Execute();
          // The sparkle is only hidden, not destroyed; CheckSparkle reactivates it the next time
          // the building is collectable.
          this._sparkleEffect.gameObject.SetActive(false);
        }
        else
        {
          IProductManager productManager = ServiceLocator.Instance.GetService<IProductManager>();
          productManager.ShowNoSpaceLeftMessage();
        }
      }
    }
    /// <summary>
    /// Sums only product rewards from the slot's pending rewards, reading "product_id" and "amount"
    /// from each; other reward types don't count against warehouse space.
    /// </summary>
    private bool hasEnoughWarehouseSpaceForRewards()
    {
      IProductManager productManager = ServiceLocator.Instance.GetService<IProductManager>();
      List<ProductCount> productCounts = new List<ProductCount>();

      foreach(VOReward eventBuildingReward in this._buildingData.Data.EventBuildingSlot.next_rewards)
      {
        if(eventBuildingReward.Type == RewardType.Product)
        {
          productCounts.Add(new ProductCount()
          {
            Product = productManager.GetTemplate(eventBuildingReward.Params["product_id"]),
            Count = int.Parse(eventBuildingReward.Params["amount"])
          });
        }
      }

      return productManager.HasWarehouseSpace(productCounts);
    }

    public bool Collectable
    {
      // Collectable only when no event runs and the charge time has passed.
      get { return !this.IsEventRunning && this._buildingData.Data.EventBuildingSlot != null && this._buildingData.Data.EventBuildingSlot.next_charge_time != null
        && this._buildingData.Data.EventBuildingSlot.next_charge_time.GetRemainingSeconds() <= 0; }
    }

    public void AdvanceSimulation(ParkState state)
    {

    }

    public void UpdateSimulation()
    {
      // The prefab instance is fetched on the first update that finds it unset and cached
      // afterwards.
      if(this._gameObject == null)
      {
        this._gameObject = (this.Owner.Renderer as MeshRenderModule).PrefabInstance;
      }

      CheckSparkle();
    }

    /// <summary>
    /// Lazily creates one sparkle, parented under the first SparkleSpotComponent child if any, else
    /// under the building root, at local origin; while collectable, every call reactivates and
    /// plays it.
    /// </summary>
    public void CheckSparkle()
    {
      if(Collectable && _gameObject != null)
      {
        if(_sparkleEffect == null)
        {
          SparkleSpotComponent sparkleSpot = this._gameObject.transform.GetComponentInChildren<SparkleSpotComponent>();
          _sparkleEffect = GameObject.Instantiate(UnityEngine.Resources.Load<ParticleSystem>("Prefabs/Effects/SparkleEffect"));

          if(sparkleSpot != null)
          {
            _sparkleEffect.transform.parent = sparkleSpot.transform;
          }
          else
          {
            _sparkleEffect.transform.parent = this._gameObject.transform;
          }

          _sparkleEffect.transform.localPosition = new Vector3(0, 0, 0);
        } 
        
        _sparkleEffect.gameObject.SetActive(true);
        _sparkleEffect.Play();      
      }
    }

    public GameEntity Owner { get; set; }
  }
}
