/*
 * Fetches all equipment templates from the server during initialization. It passes each template
 * through every registered specific manager so that each manager can attach its extension, then
 * indexes the templates by id. Specific managers register through AddSpecificManager from their
 * constructors, so only those added before the server reply arrives see the data. The manager
 * marks itself initialized only after that reply has been processed.
 */
using System.Collections.Generic;
using System.Linq;
using GalsaNia.Core.Application;
using GalsaNia.Core.Messages;
using GalsaNia.Core.Service;
using GalsaNia.Core.Utils;
using GalsaNia.Quatatia.Modules.Items.Products;

namespace GalsaNia.Quatatia.Modules.Items.Equipment
{
    /// <summary>
    /// Loads the equipment items from the server and lets every specific equipment manager read
    /// its part of each item's data.
    /// </summary>
    public class EquipmentManager : InitializableService, IEquipmentManager
    {
        private readonly EquipmentService _service;
        private readonly List<SpecificEquipmentManager> _managers = new List<SpecificEquipmentManager>();
        private Dictionary<string, VOEquipmentTemplate> _templates = new Dictionary<string, VOEquipmentTemplate>();

        public EquipmentManager(IMessageBus bus, EquipmentService service) : base(bus)
        {
            _service = service;
        }

        /// <summary>
        /// The product manager is a dependency because ReadExtensionData in each specific manager
        /// looks up the product template for every equipment id.
        /// </summary>
        protected override IEnumerable<IInitializable> Dependencies
        {
            get { return new IInitializable[] { ServiceLocator.Instance.GetService<IProductManager>() }; }
        }

        protected override void InitializeSelf()
        {
            _service.getEquipmentTemplates.Call(OnTemplates, error => Logger.Log("[Equipment]Error during getEquipmentTemplates: " + error.message, LogLevel.Error));
        }

        protected override void DeInitializeSelf()
        {
        }

        private void OnTemplates(List<VOEquipmentTemplate> templates)
        {
            // Extensions are attached before the templates are indexed. Ids must be unique,
            // because ToDictionary throws on a repeated key.
            foreach (var template in templates)
                foreach (var manager in _managers)
                    manager.ReadExtensionData(template);
            _templates = templates.ToDictionary(each => (string)each.Id);
            IsInitializedSelf = true;
        }

        public void AddSpecificManager(SpecificEquipmentManager manager)
        {
            _managers.Add(manager);
        }

        public IEquipmentTemplate GetTemplate(string productId)
        {
            VOEquipmentTemplate template;
            return _templates.TryGetValue(productId, out template) ? template : null;
        }
    }
}
