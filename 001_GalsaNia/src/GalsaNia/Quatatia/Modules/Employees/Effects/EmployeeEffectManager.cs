/*
 * Turns equipment template data into employee effects and applies them when clothing is put on or
 * taken off. The template JSON is parsed once into a list of effect objects held on the template.
 * Equip and UnEquip then hand those same objects to the employee entity's EmployeeEffectModule,
 * which activates or deactivates them. Because the same instances reach both calls, the module can
 * match a removed effect to the one it recorded as active.
 */
using System;
using System.Collections.Generic;
using GalsaNia.Core.Messages;
using GalsaNia.Core.Service;
using GalsaNia.Quatatia.Modules.Employees.Effects.Exteinsions;
using GalsaNia.Quatatia.Modules.Items.Equipment;
using GalsaNia.Quatatia.Modules.Items.Products;
using GalsaNia.Quatatia.ValueObjects.ExtensionData;
using Newtonsoft.Json.Linq;
using GalsaNia.Core.Util;
using UnityEngine;
using System.Linq;

namespace GalsaNia.Quatatia.Modules.Employees.Effects
{
    public class EmployeeEffectManager : SpecificEquipmentManager, IEmployeeEffectManager
    {
        public EmployeeEffectManager(IMessageBus bus, IProductManager productManager, IEquipmentManager equipmentManager)
            : base(bus, productManager, equipmentManager)
        {
        }

        protected override void InitializeSelf()
        {
            IsInitializedSelf = true;
        }

        protected override void DeInitializeSelf()
        {
        }

        public override int PriorityNum
        {
            get { return 6; }
        }

        /// <summary>
        /// Returns null when the data has no employee_effects key, meaning the template carries no
        /// effects; each entry needs both a type and a value field, and the value must parse as a
        /// float.
        /// </summary>
        public override IEquipmentTemplateExtension GetExtensionData(IProductTemplate template, JToken data)
        {
            if (data["employee_effects"] != null )
            {
                List<IEmployeeEffect> effects = new List<IEmployeeEffect>();
                foreach (JToken effectData in data["employee_effects"])
                {
                    string type = effectData["type"].ToString();
                    string value = effectData["value"].ToString();
                    
                    effects.Add(new VOEmployeEffect()
                    {
                        Type = EnumConverter<EmployeeEffectType>.Convert(type, true),
                        Value = float.Parse(value)
                    });
                }

                return new VOEmployeEffectsTemplate()
                {
                    Effects = effects
                };
            }

            return null;
        }

        /// <summary>
        /// Equipment instances carry no effect data of their own; every effect comes from the
        /// template.
        /// </summary>
        public override IEquipmentExtension GetExtensionData(VOEquipment equipment, IEquipmentTemplate template)
        {
            return null;
        }

        public override bool ValidateCategories(IEnumerable<ProductCategory> categories)
        {
            // Only clothing is handled here; a null category list is rejected rather than
            // throwing.
            return categories != null && categories.Contains(ProductCategory.Clothing);
        }

        public void ProductAmountChanged(VOUserProduct product, int oldCount, int newCount)
        {
        }

        /// <summary>
        /// Templates without effects are skipped; otherwise each effect is activated, in template
        /// order, on this employee's module.
        /// </summary>
        public override void Equip(IEmployee employee, IEquipment equipment, IEquipmentTemplate template)
        {
            if (template.HasExtensionData<IEmployeeEffectsTemplate>())
            {
                var entity = ServiceLocator.Instance.GetService<IEmployeeManager>().GetEmployeeEntity(employee);
                foreach (var effect in template.GetExtensionData<IEmployeeEffectsTemplate>().Effects)
                {
                    entity.GetModule<EmployeeEffectModule>().ActivateEffect(effect);
                }
            }
        }

        /// <summary>
        /// Passes the template's same effect instances, which the module only acts on if it still
        /// holds them as active.
        /// </summary>
        public override void UnEquip(IEmployee employee, IEquipment equipment, IEquipmentTemplate template)
        {
            if (template.HasExtensionData<IEmployeeEffectsTemplate>())
            {
                var entity = ServiceLocator.Instance.GetService<IEmployeeManager>().GetEmployeeEntity(employee);
                foreach (var effect in template.GetExtensionData<IEmployeeEffectsTemplate>().Effects)
                {
                    entity.GetModule<EmployeeEffectModule>().DeactivateEffect(effect);
                }
            }
        }

    }
}
