using System;
using System.Collections.Generic;
using GalsaNia.Core.Application;

namespace GalsaNia.Quatatia.Modules.Items.Products
{
    public interface IProductManager : IInitializable
    {
        /// <summary>
        /// Null for an unknown product.
        /// </summary>
        IProductTemplate GetTemplate(string productId);

        int GetAmount(string productId);

        void ChangeAmount(string productId, int delta);

        /// <summary>
        /// The part of the costs the player does not have.
        /// </summary>
        IEnumerable<ProductCount> GetMissingProducts(List<ProductCount> costs);

        /// <summary>
        /// Runs onValidated at once when no premium currency is involved, or when the player has
        /// the amount; otherwise tells the player it is missing.
        /// </summary>
        void ValidatePremiumResource(string context, bool usesPremium, uint amount, Action onValidated);

        /// <summary>
        /// Whether the warehouse has room for the products on top of the amounts the player has.
        /// </summary>
        bool HasWarehouseSpace(List<ProductCount> products);

        /// <summary>
        /// Tells the player the warehouse is full.
        /// </summary>
        void ShowNoSpaceLeftMessage();
    }
}
