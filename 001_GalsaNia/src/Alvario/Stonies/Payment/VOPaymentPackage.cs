namespace Alvario.Stonies.Payment
{
    /// <summary>
    /// A package the player can buy, e.g. the starter pack.
    /// </summary>
    public class VOPaymentPackage
    {
    }
}
