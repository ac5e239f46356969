/*
 * Binds the getProducts remote call to the "products" service. ProductManager calls it during
 * initialization, and the reply is read into VOProducts.
 */
using GalsaNia.Core.WebServices;
using GalsaNia.Quatatia.WebServices;

namespace GalsaNia.Quatatia.Modules.Items.Products
{
    /// <summary>
    /// Client for the "products" remote service.
    /// </summary>
    public class ProductService : BaseService
    {
        public UpJsonCall<VOProducts> getProducts;

        public ProductService(IRemoteServices remoting) : base(remoting, "products")
        {
            getProducts = new UpJsonCall<VOProducts>(this, "getProducts");
        }
    }
}
