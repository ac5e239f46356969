using System.Collections.Generic;
using GalsaNia.Core.Application;
using GalsaNia.Core.Messages;
using GalsaNia.Quatatia.Modules.Employees;
using GalsaNia.Quatatia.Modules.Items.Products;
using GalsaNia.Quatatia.ValueObjects.ExtensionData;
using Newtonsoft.Json.Linq;

namespace GalsaNia.Quatatia.Modules.Items.Equipment
{
    /// <summary>
    /// Handles one aspect of equipment: reads its part of the data of the items in its categories
    /// and acts when an employee puts such an item on or takes it off.
    /// </summary>
    public abstract class SpecificEquipmentManager : InitializableService
    {
        private readonly IProductManager _productManager;

        protected SpecificEquipmentManager(IMessageBus bus, IProductManager productManager, IEquipmentManager equipmentManager)
            : base(bus)
        {
            _productManager = productManager;
            equipmentManager.AddSpecificManager(this);
        }

        /// <summary>
        /// Adds this manager's extension to the template when the item is in its categories and
        /// its data has a part for it.
        /// </summary>
        public void ReadExtensionData(VOEquipmentTemplate template)
        {
            if (!ValidateCategories(template.Categories))
                return;
            var extension = GetExtensionData(_productManager.GetTemplate((string)template.Id), template.Data);
            if (extension != null)
                template.AddExtensionData(extension);
        }

        /// <summary>
        /// Null when the data has no part for this manager.
        /// </summary>
        public abstract IEquipmentTemplateExtension GetExtensionData(IProductTemplate template, JToken data);

        public abstract IEquipmentExtension GetExtensionData(VOEquipment equipment, IEquipmentTemplate template);

        public abstract bool ValidateCategories(IEnumerable<ProductCategory> categories);

        public abstract void Equip(IEmployee employee, IEquipment equipment, IEquipmentTemplate template);

        public abstract void UnEquip(IEmployee employee, IEquipment equipment, IEquipmentTemplate template);
    }
}
