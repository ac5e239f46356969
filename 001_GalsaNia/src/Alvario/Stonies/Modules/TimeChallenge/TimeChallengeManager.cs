/*
 * Fetches the challenge templates and then the player's time challenges from the remote service,
 * in that order, and keeps both keyed by event id. InitializeSelf starts the templates call. Its
 * success handler starts the challenges call, and that handler stamps each challenge with its
 * arrival time, wraps it in the class its template's type calls for, and then marks the service
 * initialised. A failing call is only logged and leaves IsInitializedSelf unset. Before loading
 * finishes, lookups search empty dictionaries and return null.
 */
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
    /// Loads the challenge templates and the player's time challenges from the server, one per event.
    /// </summary>
    public class TimeChallengeManager : InitializableService, ITimeChallengeManager
    {
        private readonly TimeChallengeService _service;
        private Dictionary<string, BaseChallenge> _challenges = new Dictionary<string, BaseChallenge>();
        private Dictionary<string, VOTimeChallengeTemplate> _templates = new Dictionary<string, VOTimeChallengeTemplate>();

        public TimeChallengeManager(IMessageBus bus, TimeChallengeService service) : base(bus)
        {
            _service = service;
        }

        protected override void InitializeSelf()
        {
            _service.getTimeChallengeTemplates.Call(OnTemplates, error => Logger.Log("[TimeChallenges]Error during getTimeChallengeTemplates: " + error.message, LogLevel.Error));
        }

        /// <summary>
        /// The challenges are loaded once the templates, which give their kind, are there.
        /// </summary>
        private void OnTemplates(List<VOTimeChallengeTemplate> templates)
        {
            // ToDictionary throws if two templates share an EventId or one has a null EventId.
            _templates = templates.ToDictionary(each => each.EventId);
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
            // The stamp is set before the challenges are wrapped, because remaining time is
            // measured from this moment.
            foreach (var each in challenges)
                each.TimeOfCreation = Time.realtimeSinceStartup;
            _challenges = challenges.ToDictionary(each => each.EventId, CreateChallenge);
            IsInitializedSelf = true;
        }

        private BaseChallenge CreateChallenge(VOTimeChallenge data)
        {
            var template = GetTemplate(data.EventId);
            // A challenge with no template, or with any other type, falls back to a plain
            // BaseChallenge.
            if (template != null && template.Type == VOTimeChallengeTemplate.TYPE_UPGRADE_BUILDING)
                return new UpgradeBuildingChallenge(data);
            return new BaseChallenge(data);
        }

        public VOTimeChallengeTemplate GetTemplate(string eventId)
        {
            VOTimeChallengeTemplate template;
            return _templates.TryGetValue(eventId, out template) ? template : null;
        }

        public BaseChallenge GetChallenge(string eventId)
        {
            BaseChallenge challenge;
            return _challenges.TryGetValue(eventId, out challenge) ? challenge : null;
        }
    }
}
