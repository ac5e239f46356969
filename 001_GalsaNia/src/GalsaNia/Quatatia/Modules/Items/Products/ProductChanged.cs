/*
 * Holds a product id together with an amount for it.
 */
namespace GalsaNia.Quatatia.Modules.Items.Products
{
    public class ProductChanged
    {
        public string ProductId { get; set; }
        public int Amount { get; set; }
    }
}
