using GalsaNia.Animations;
using GalsaNia.Quatatia.Modules.Resources.Sinks;
using GalsaNia.Core.Game;
using GalsaNia.Core.Game.Entities;
using GalsaNia.Scripts;
using GalsaNia.Scripts.Loading.Behaviours;
using GalsaNia.Scripts.Rendering;
using GalsaNia.Quatatia.Modules.Patcher;
using GalsaNia.Quatatia.Park;
using GalsaNia.Quatatia.Park.View;
using GalsaNia.Quatatia.Park.Action;
using GalsaNia.Quatatia.Park.Behaviours;
using GalsaNia.Quatatia.Main;
using UnityEngine;

/// <summary>
/// Exposes only the flag query, so callers can test an entity's state without depending on the
/// binding's type.
/// </summary>
public interface IVisualGameEntityBinding
{
	bool HasStateFlag(string stateFlag);
}
