using GalsaNia.Quatatia.Modules.Mongo;

namespace GalsaNia.Quatatia.Modules.Items.Products
{
    public interface IProductTemplate
    {
        MongoId Id { get; }

        /// <summary>
        /// The price in premium currency; 0 when it cannot be bought.
        /// </summary>
        int Price { get; }

        string Translation { get; }

        string DescriptionTranslation { get; }

        /// <summary>
        /// The evo level from which the player can have the product.
        /// </summary>
        int EvoLevel { get; }
    }
}
