/*
 * Runs a premium payment request; PaymentManager validates its price before executing it.
 */
namespace GalsaNia.Quatatia.Payment
{
    public interface IPaymentManager
    {
        void ExecuteRequest(IPaymentRequest request);
    }
}
