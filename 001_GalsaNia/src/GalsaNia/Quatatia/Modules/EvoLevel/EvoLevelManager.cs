/*
 * Service that loads the evo level table from the server and answers lookups by level.
 * InitializeSelf subscribes to the web call's completion and error events, then queues the
 * request. On completion the response replaces the list and the service marks itself initialized.
 * Errors are only logged, so initialization stays incomplete after a failed request.
 */
using GalsaNia.Core.Application;
using GalsaNia.Core.Messages;
using GalsaNia.Core.Utils;
using GalsaNia.Core.WebServices;
using System.Collections.Generic;
using System.Linq;

namespace GalsaNia.Quatatia.Modules.EvoLevel
{
    public class EvoLevelManager : InitializableService, IEvoLevelManager
    {
        private EvoLevelService _evoLevelService;
        private List<VOEvoLevel> _evoLevels;

        public EvoLevelManager(IMessageBus bus, EvoLevelService service) : base(bus)
        {
            this._evoLevelService = service;
        }

        protected override void InitializeSelf()
        {
            // An empty list lets GetEvoLevelData return null instead of throwing before the
            // response arrives.
            if(null == _evoLevels)
            {
                _evoLevels = new List<VOEvoLevel>();
            }

            _evoLevelService.getEvoLevels.OnComplete += getEvoLevels_OnComplete;
            _evoLevelService.getEvoLevels.OnError += getEvoLevels_OnError;
            _evoLevelService.GetEvoLevels();
        }

        public override int PriorityNum
        {
          get { return 1; }
        }

        public override InitPriority Priority
        {
          get { return InitPriority.Lowest; }
        }

        protected override void DeInitializeSelf()
        {
        }

        void getEvoLevels_OnComplete(List<VOEvoLevel> response)
        {
            this._evoLevels = response;
            // Sets the initialized flag only once, so a repeated response just replaces the list.
            if(!base.IsInitialized)
            {
                base.IsInitializedSelf = true;
            }
        }

        void getEvoLevels_OnError(WebError error)
        {
            Logger.Log("[EvoLevels]Error during getEvoLevels: " + error.message, LogLevel.Error);
        }

        public  VOEvoLevel GetEvoLevelData(int level)
        {
            // Returns null for a level not in the table.
            return _evoLevels.FirstOrDefault(each => each.Level == level);
        }
    }
}
