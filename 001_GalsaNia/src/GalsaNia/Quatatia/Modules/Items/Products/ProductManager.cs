/*
 * Fetches the product templates, the player's amounts and the warehouse capacity in one call
 * during initialization, and keeps them in memory. Later reads and changes use only these local
 * amounts. ChangeAmount adjusts them, GetMissingProducts and HasWarehouseSpace compare against
 * them, and ValidatePremiumResource checks the premium currency against them. Popups for a full
 * warehouse or for too little premium are published on the bus.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using GalsaNia.Core.Application;
using GalsaNia.Core.Messages;
using GalsaNia.Core.Utils;
using GalsaNia.Core.WebServices;
using GalsaNia.Quatatia.Modules.Notifications.Messages;
using GalsaNia.Quatatia.Services;

namespace GalsaNia.Quatatia.Modules.Items.Products
{
    /// <summary>
    /// Loads the product templates and the player's amounts from the server.
    /// </summary>
    public class ProductManager : InitializableService, IProductManager
    {
        /// <summary>
        /// Product ids of the premium currency and of its shards.
        /// </summary>
        public const string PRODUCT_CURRENCY_PREMIUM = "crystals";
        public const string PRODUCT_PREMIUM_SHARD = "crystal_shards";

        private readonly ProductService _service;
        private Dictionary<string, VOProductTemplate> _templates = new Dictionary<string, VOProductTemplate>();
        private Dictionary<string, int> _amounts = new Dictionary<string, int>();
        private int _warehouseCapacity;

        public ProductManager(IMessageBus bus, ProductService service) : base(bus)
        {
            _service = service;
        }

        /// <summary>
        /// High priority; EquipmentManager also lists this manager as a dependency it needs first.
        /// </summary>
        public override InitPriority Priority
        {
            get { return InitPriority.High; }
        }

        protected override void InitializeSelf()
        {
            _service.getProducts.Call(OnProducts, error => Logger.Log("[Products]Error during getProducts: " + error.message, LogLevel.Error));
        }

        protected override void DeInitializeSelf()
        {
        }

        private void OnProducts(VOProducts products)
        {
            // Templates are keyed by their id text. The amounts dictionary is taken over as
            // received rather than copied.
            _templates = products.Templates.ToDictionary(each => (string)each.Id);
            _amounts = products.Amounts;
            _warehouseCapacity = products.WarehouseCapacity;
            IsInitializedSelf = true;
        }

        public IProductTemplate GetTemplate(string productId)
        {
            VOProductTemplate template;
            return _templates.TryGetValue(productId, out template) ? template : null;
        }

        public int GetAmount(string productId)
        {
            int amount;
            // A product without an entry counts as zero.
            return _amounts.TryGetValue(productId, out amount) ? amount : 0;
        }

        public void ChangeAmount(string productId, int delta)
        {
            // Creates the entry when it is missing and stores the sum as is, so an amount of 3
            // with a delta of -5 stores -2.
            _amounts[productId] = GetAmount(productId) + delta;
        }

        public IEnumerable<ProductCount> GetMissingProducts(List<ProductCount> costs)
        {
            // Keeps only costs above the owned amount and reduces each one to the difference. A
            // cost of 10 with 4 owned yields 6, and a cost of 3 with 5 owned is dropped. ToList
            // evaluates the query once, so later amount changes don't alter the result.
            return costs
                .Where(each => each.Count > GetAmount((string)each.Product.Id))
                .Select(each => new ProductCount { Product = each.Product, Count = each.Count - GetAmount((string)each.Product.Id) })
                .ToList();
        }

        public void ValidatePremiumResource(string context, bool usesPremium, uint amount, Action onValidated)
        {
            // The int and uint operands are compared as long. A balance of -2 therefore fails any
            // amount, and an amount of 0 passes for any balance of zero or more.
            if (!usesPremium || GetAmount(PRODUCT_CURRENCY_PREMIUM) >= amount)
                onValidated();
            else
                ShowNotEnoughPremium();
        }

        /// <summary>
        /// The warehouse holds up to its capacity of each product.
        /// </summary>
        public bool HasWarehouseSpace(List<ProductCount> products)
        {
            // Each product is checked against the capacity on its own. With a capacity of 100 and
            // 90 owned, adding 10 passes and adding 11 fails. An empty list returns true.
            return products.All(each => GetAmount((string)each.Product.Id) + each.Count <= _warehouseCapacity);
        }

        public void ShowNoSpaceLeftMessage()
        {
            _bus.Publish<ShowPopupMessage>(new ShowTextMessage(this,
                Loca.Get("popup_warehouse_full_content"), Loca.Get("popup_warehouse_full_title"), "error"));
        }

        private void ShowNotEnoughPremium()
        {
            _bus.Publish<ShowPopupMessage>(new ShowTextMessage(this,
                Loca.Get("popup_not_enough_premium_content"), Loca.Get("popup_not_enough_premium_title"), "error"));
        }
    }
}
