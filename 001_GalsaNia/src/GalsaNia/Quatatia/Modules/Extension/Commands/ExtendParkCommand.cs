/*
 * Buys a park extension. The command subtracts each listed cost from the warehouse and adds the
 * extension id to the own park's unlocked extensions. It then publishes ParkExtendedMessage and
 * starts the shrine's animation. The server receives only the extension id, as "extendPark".
 */
using System.Collections.Generic;
using GalsaNia.Core.Service;
using GalsaNia.Quatatia.Modules.Commands;
using GalsaNia.Quatatia.Modules.Items.Products;
using GalsaNia.Quatatia.Park;
using GalsaNia.Quatatia.Park.Messages;

namespace GalsaNia.Quatatia.Modules.Extension.Commands
{
    /// <summary>
    /// Buys the extension of a shrine: pays its costs, unlocks it in the own park and plays the
    /// shrine's extension animation.
    /// </summary>
    public class ExtendParkCommand : AbstractCommand
    {
        private readonly ExtensionBuildingDataProvider _provider;
        /// <summary>
        /// The constructor receives these entries, and ExecuteCommand subtracts each Amount, so
        /// positive amounts are costs.
        /// </summary>
        private readonly List<ProductChanged> _productsChanged;

        public ExtendParkCommand(ExtensionBuildingDataProvider provider, List<ProductChanged> productsChanged)
        {
            _provider = provider;
            _productsChanged = productsChanged;
        }

        public override string CommandName
        {
            get { return "extendPark"; }
        }

        protected override void ExecuteCommand()
        {
            var productManager = ServiceLocator.Instance.GetService<IProductManager>();
            foreach (var each in _productsChanged)
                productManager.ChangeAmount(each.ProductId, -each.Amount);
            // The MongoId is cast to string, because the unlocked list is kept as strings.
            ServiceLocator.Instance.GetService<IInstanceManager>().Own.ParkManager.ParkData
                .UnlockedExtensions.Add((string)_provider.Extension.id);
            // The message is published after the park data already lists the extension, so
            // handlers such as the ExtensionTrigger task checks see the update.
            _messageBus.Publish(new ParkExtendedMessage(this, _provider.Extension.id));
            _provider.PlayExtensionAnimation();
        }

        protected override void AddTransferData(Dictionary<string, object> data)
        {
            data.Add("extension_id", _provider.Extension.id);
        }
    }
}
