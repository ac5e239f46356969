using GalsaNia.Quatatia.Modules.Items.Products;

namespace GalsaNia.Quatatia.Payment
{
    /// <summary>
    /// Pays requests with the player's premium currency. Buying currency with real money is a
    /// store's job, which this game does not hold.
    /// </summary>
    public class PaymentManager : IPaymentManager
    {
        private readonly IProductManager _productManager;

        public PaymentManager(IProductManager productManager)
        {
            _productManager = productManager;
        }

        public void ExecuteRequest(IPaymentRequest request)
        {
            _productManager.ValidatePremiumResource("payment", true, (uint)request.PremiumPrice, request.Execute);
        }
    }
}
