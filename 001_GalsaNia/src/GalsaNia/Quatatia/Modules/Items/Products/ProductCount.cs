/*
 * Pairs a product template with a quantity, used for costs and purchases.
 */
namespace GalsaNia.Quatatia.Modules.Items.Products
{
    public class ProductCount
    {
        public IProductTemplate Product { get; set; }
        public int Count { get; set; }
    }
}
