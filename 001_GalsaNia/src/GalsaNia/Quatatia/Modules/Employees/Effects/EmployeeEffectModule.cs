/*
 * Keeps one employee's equipment effects applied by routing each effect to a handler chosen by its
 * type and recording which effects are active. Handlers are built lazily on the first call to any
 * public method, which needs Owner set and its agent and data modules present. Building them also
 * initializes effects from equipment already in the inventory, so items worn before first use are
 * counted as active and can later be deactivated.
 */
using System;
using System.Collections.Generic;
using GalsaNia.Core.Game.Entities;
using GalsaNia.Quatatia.Modules.Agents;
using GalsaNia.Quatatia.Modules.Employees.Effects.EffectHandler;
using GalsaNia.Quatatia.Modules.Employees.Effects.Exteinsions;
using GalsaNia.Quatatia.ValueObjects.ExtensionData;

namespace GalsaNia.Quatatia.Modules.Employees.Effects
{
    public class EmployeeEffectModule : IGameEntityModule
    {
        private bool _handlersInitialized;
        private void InitializeHandlers()
        {
            // The movement handler receives the agent's default speed as it stands when handlers
            // are built.
            _handlers.Add(EmployeeEffectType.MovementSpeed, new MovementSpeedEffectHandler(Owner.GetModule<AgentModule>().Controller.DefaultMovementSpeed));
            
            _handlers.Add(EmployeeEffectType.UnlockSlot, new UnlockSlotEffectHandler());

            // One skill handler instance serves all nine skill types, since it finds the skill
            // from each effect's own type.
            var skillLevelHandler = new SkillLevelEffectHandler();
            _handlers.Add(EmployeeEffectType.HarvestFood, skillLevelHandler);
            _handlers.Add(EmployeeEffectType.HarvestMaterial, skillLevelHandler);
            _handlers.Add(EmployeeEffectType.Produce, skillLevelHandler);
            _handlers.Add(EmployeeEffectType.Construct, skillLevelHandler);
            _handlers.Add(EmployeeEffectType.WisdomScience, skillLevelHandler);
            _handlers.Add(EmployeeEffectType.WisdomReligion, skillLevelHandler);
            _handlers.Add(EmployeeEffectType.FarmingStocks, skillLevelHandler);
            _handlers.Add(EmployeeEffectType.FarmingCrops, skillLevelHandler);
            _handlers.Add(EmployeeEffectType.HuntingWeapons, skillLevelHandler);

            // The flag is set before scanning equipment because that scan calls InitializeEffect,
            // which would otherwise call back into this method and re-add keys, making
            // Dictionary.Add throw.
            _handlersInitialized = true;

            InitializeEquipmentsBuffs();
        }

        private void InitializeEquipmentsBuffs()
        {
            foreach (var slot in  Owner.GetModule<EmployeeDataProvider>().Data.Inventory.Slots)
            {
                if(slot.Equipment != null && slot.Equipment.Template.HasExtensionData<IEmployeeEffectsTemplate>())
                {
                    foreach (var effect in slot.Equipment.Template.GetExtensionData<IEmployeeEffectsTemplate>().Effects)
                    {
                        InitializeEffect(effect);
                    }
                }
            }
        }

        private Dictionary<EmployeeEffectType, IEffectHandler> _handlers = new Dictionary<EmployeeEffectType, IEffectHandler>();
        /// <summary>
        /// A list rather than a set: the same effect object can be recorded twice, for example by
        /// two equipped items sharing a template, and each removal drops one entry.
        /// </summary>
        private List<IEmployeeEffect> _activeEffects = new List<IEmployeeEffect>();

        private GameEntity _owner;

        public void InitializeEffect(IEmployeeEffect effect)
        {
            if (!_handlersInitialized)
            {
                InitializeHandlers();
            }
            // Effects whose type has no handler are neither applied nor recorded.
            if (_handlers.ContainsKey(effect.Type))
            {
                _handlers[effect.Type].InitializeEffect(Owner.GetModule<EmployeeDataProvider>().Data, effect);
                _activeEffects.Add(effect);
            }
        }

        public void ActivateEffect(IEmployeeEffect effect)
        {
            if (!_handlersInitialized)
            {
                InitializeHandlers();
            }
            if (_handlers.ContainsKey(effect.Type))
            {
                _handlers[effect.Type].ActivateEffect(Owner.GetModule<EmployeeDataProvider>().Data, effect);
                _activeEffects.Add(effect);
            }
        }

        public void DeactivateEffect(IEmployeeEffect effect)
        {
            if (!_handlersInitialized)
            {
                InitializeHandlers();
            }
            // Effects never recorded as active are ignored, so an unequip without a matching equip
            // changes nothing.
            if (_activeEffects.Contains(effect) && _handlers.ContainsKey(effect.Type))
            {
                _handlers[effect.Type].DeactivateEffect(Owner.GetModule<EmployeeDataProvider>().Data, effect);
                _activeEffects.Remove(effect);
            }
        }

        public GameEntity Owner
        {
            get { return _owner; }
            set { _owner = value; }
        }
    }
}
