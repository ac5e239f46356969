/*
 * Client of the remote "timechallenges" service, with one call object per remote method.
 * TimeChallengeManager calls the templates method first and the challenges method from its result
 * handler.
 */
using System.Collections.Generic;
using GalsaNia.Core.WebServices;
using GalsaNia.Quatatia.WebServices;

namespace Alvario.Stonies.Modules.TimeChallenge
{
    /// <summary>
    /// Client for the "timechallenges" remote service.
    /// </summary>
    public class TimeChallengeService : BaseService
    {
        public UpJsonCall<List<VOTimeChallenge>> getTimeChallenges;
        public UpJsonCall<List<VOTimeChallengeTemplate>> getTimeChallengeTemplates;

        public TimeChallengeService(IRemoteServices remoting) : base(remoting, "timechallenges")
        {
            // Each call is bound to this service and named after its remote method.
            getTimeChallenges = new UpJsonCall<List<VOTimeChallenge>>(this, "getTimeChallenges");
            getTimeChallengeTemplates = new UpJsonCall<List<VOTimeChallengeTemplate>>(this, "getTimeChallengeTemplates");
        }
    }
}
