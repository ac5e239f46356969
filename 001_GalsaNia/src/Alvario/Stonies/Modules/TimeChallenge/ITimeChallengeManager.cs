using GalsaNia.Core.Application;

namespace Alvario.Stonies.Modules.TimeChallenge
{
    public interface ITimeChallengeManager : IInitializable
    {
        /// <summary>
        /// The challenge of the event; null when the player has none.
        /// </summary>
        BaseChallenge GetChallenge(string eventId);

        /// <summary>
        /// The template of the event's challenge; null for an unknown event.
        /// </summary>
        VOTimeChallengeTemplate GetTemplate(string eventId);
    }
}
