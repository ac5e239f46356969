/*
 * Entity creation command for extension buildings: ExecuteCommand is overridden empty without
 * calling the base, and the transfer data adds the building's extension_id to what the base
 * command sends.
 */
using GalsaNia.Core.Game.Entities;
using GalsaNia.Quatatia.Modules.Items.Products;
using GalsaNia.Quatatia.Park;
using GalsaNia.Quatatia.Park.Commands;
using GalsaNia.Quatatia.Services;
using System.Collections.Generic;
using UnityEngine;

namespace GalsaNia.Quatatia.Modules.Extension.Commands
{
  public class CreateExtensionBuildingCommand : CreateEntityCommand
  {
    BuildingDataProvider _buildingDataProvider;

    public CreateExtensionBuildingCommand(string name, BuildingDataProvider entity, string sound = null) : base(name, entity, sound)
    {
      _buildingDataProvider = entity;
    }


    protected override void ExecuteCommand()
    {
    }   

    protected override void AddTransferData(Dictionary<string, object> data)
    {
      base.AddTransferData(data);
      data.Add("extension_id", _buildingDataProvider.Data.extension_id);
    }
  }
}
