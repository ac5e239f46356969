/*
 * Command that marks a building as charged, plays a particle effect at the building, and sends the
 * building instance id under "building_instance_id". ExecuteCommand sets the charged flag first,
 * then starts PlayEffect as a coroutine. The coroutine publishes the effect on the message bus and
 * ends at once, without waiting for the effect.
 */
using GalsaNia.Core.Game.Entities;
using GalsaNia.Quatatia.Modules.Commands;
using GalsaNia.Quatatia.Modules.Effects;
using GalsaNia.Quatatia.Modules.Effects.Messages;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace GalsaNia.Quatatia.Modules.Extension.Commands
{
  public class ChargeBuildingWithEnergyCommand : AbstractCommand
  {
    private ExtensionBuildingDataProvider _building;

    public ChargeBuildingWithEnergyCommand(ExtensionBuildingDataProvider building)
    {
      this._building = building;
    }

    protected override void ExecuteCommand()
    {
      _building.Owner.GetModule<Park.BuildingDataProvider>().Data.charged = true;
      _coroutineStarter.StartCoroutine(PlayEffect());
    }

    protected virtual IEnumerator PlayEffect()
    {  
      GameObject buildingInstance = (_building.Owner.Renderer as MeshRenderModule).PrefabInstance.gameObject;
      // Default position if the prefab instance yields no GameObject.
      Vector3 position = new Vector3(0, 0, 0);

      if(buildingInstance != null) position = buildingInstance.transform.position;

      ParticleVisualEffect effect = new ParticleVisualEffect(position, Vector3.zero, "ManaStrikeEffect", null);
      _messageBus.Publish(new EffectMessage(this, effect));

      yield break;
    }

    /// <summary>
    /// Identifies the building by the instance id held in its BuildingDataProvider data, not by the
    /// extension provider.
    /// </summary>
    protected override void AddTransferData(Dictionary<string, object> data)
    {
      data.Add("building_instance_id", this._building.Owner.GetModule<Park.BuildingDataProvider>().Data.id);
    }

    public override string CommandName
    {
      get
      {
        return "chargeBuildingWithEnergy";
      }
    }
  }
}
