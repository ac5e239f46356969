namespace Alvario.Stonies.Modules.TimeChallenge
{
    public interface ITimeChallengeManager
    {
        /// <summary>
        /// The challenge of the event; null when the player has none.
        /// </summary>
        BaseChallenge GetChallenge(string eventId);
    }
}
