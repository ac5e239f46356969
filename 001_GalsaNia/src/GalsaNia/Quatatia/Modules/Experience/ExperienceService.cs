/*
 * Holds the server's "experience" service and its getExperienceLevels call.
 */
using System.Collections.Generic;
using GalsaNia.Core.WebServices;
using GalsaNia.Quatatia.WebServices;

namespace GalsaNia.Quatatia.Modules.Experience
{
  /// <summary>
  /// Client for the "experience" remote service.
  /// </summary>
  public class ExperienceService : BaseService
  {
    public UpJsonCall<List<ExperienceLevelInfo>> getExperienceLevels;

    public ExperienceService(IRemoteServices remoting) : base(remoting, "experience")
    {
      // ExperienceLevelManager invokes this call during its initialization. The reply is parsed as
      // a list of ExperienceLevelInfo.
      getExperienceLevels = new UpJsonCall<List<ExperienceLevelInfo>>(this, "getExperienceLevels");
    }
  }
}
