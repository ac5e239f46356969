using System.Collections.Generic;
using GalsaNia.Core.Application;

namespace GalsaNia.Quatatia.Modules.Experience
{
  public interface IExperienceLevelProvider : IInitializable
  {
    /// <summary>
    /// The highest level the experience has reached; null below the first level.
    /// </summary>
    IExperienceLevelInfo GetExperienceLevelInfo(IExperienceInfo experience);

    /// <summary>
    /// The levels reached on the way from one experience to the other: above from, up to and
    /// including to.
    /// </summary>
    IEnumerable<IExperienceLevelInfo> GetExperienceLevels(IExperienceInfo from, IExperienceInfo to);
  }
}
