namespace Alvario.Stonies.Modules.TimeChallenge
{
    /// <summary>
    /// A time challenge the player has.
    /// </summary>
    public class BaseChallenge
    {
        public BaseChallenge(VOTimeChallenge data)
        {
            Data = data;
        }

        public VOTimeChallenge Data { get; private set; }
    }
}
