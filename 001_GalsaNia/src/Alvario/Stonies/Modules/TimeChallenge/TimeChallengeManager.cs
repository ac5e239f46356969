using System.Collections.Generic;
using System.Linq;
using GalsaNia.Core.Application;
using GalsaNia.Core.Messages;
using GalsaNia.Core.Utils;
using UnityEngine;
using Logger = GalsaNia.Core.Utils.Logger;

namespace Alvario.Stonies.Modules.TimeChallenge
{
    /// <summary>
    /// Loads the player's time challenges from the server, one per event.
    /// </summary>
    public class TimeChallengeManager : InitializableService, ITimeChallengeManager
    {
        private readonly TimeChallengeService _service;
        private Dictionary<string, BaseChallenge> _challenges = new Dictionary<string, BaseChallenge>();

        public TimeChallengeManager(IMessageBus bus, TimeChallengeService service) : base(bus)
        {
            _service = service;
        }

        protected override void InitializeSelf()
        {
            _service.getTimeChallenges.Call(OnTimeChallenges, error => Logger.Log("[TimeChallenges]Error during getTimeChallenges: " + error.message, LogLevel.Error));
        }

        protected override void DeInitializeSelf()
        {
        }

        /// <summary>
        /// The remaining times count from now.
        /// </summary>
        private void OnTimeChallenges(List<VOTimeChallenge> challenges)
        {
            foreach (var each in challenges)
                each.TimeOfCreation = Time.realtimeSinceStartup;
            _challenges = challenges.ToDictionary(each => each.EventId, each => new BaseChallenge(each));
            IsInitializedSelf = true;
        }

        public BaseChallenge GetChallenge(string eventId)
        {
            BaseChallenge challenge;
            return _challenges.TryGetValue(eventId, out challenge) ? challenge : null;
        }
    }
}
