namespace GalsaNia.Quatatia.Payment
{
    /// <summary>
    /// Something the player buys with premium currency.
    /// </summary>
    public interface IPaymentRequest
    {
        int PremiumPrice { get; }

        void Execute();
    }
}
