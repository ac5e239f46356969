namespace Upgame.Alvario.PrimeDay
{
    /// <summary>
    /// An offer of the prime day.
    /// </summary>
    public class VOPrimeDayOfferTemplate
    {
    }
}
