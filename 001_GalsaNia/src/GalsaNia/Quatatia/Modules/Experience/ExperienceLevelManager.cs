/*
 * Loads the experience levels from the server once, during initialization, and keeps them sorted
 * by the experience they require. It then answers which levels a given experience reaches. The
 * service counts as initialized only after the reply has arrived; on an error it only logs and
 * stays uninitialized.
 */
using System.Collections.Generic;
using System.Linq;
using GalsaNia.Core.Application;
using GalsaNia.Core.Messages;
using GalsaNia.Core.Utils;

namespace GalsaNia.Quatatia.Modules.Experience
{
  /// <summary>
  /// Loads the creatures' experience levels from the server.
  /// </summary>
  public class ExperienceLevelManager : InitializableService, IExperienceLevelProvider
  {
    private readonly ExperienceService _service;
    private List<ExperienceLevelInfo> _levels = new List<ExperienceLevelInfo>();

    public ExperienceLevelManager(IMessageBus bus, ExperienceService service) : base(bus)
    {
      _service = service;
    }

    protected override void InitializeSelf()
    {
      // The call is asynchronous, and IsInitializedSelf is set only in OnLevels.
      _service.getExperienceLevels.Call(OnLevels, error => Logger.Log("[Experience]Error during getExperienceLevels: " + error.message, LogLevel.Error));
    }

    protected override void DeInitializeSelf()
    {
    }

    private void OnLevels(List<ExperienceLevelInfo> levels)
    {
      // Sorting by experience lets LastOrDefault return the highest level reached. For example,
      // with levels at 0, 100 and 250 and a Current of 180, it returns the level at 100.
      _levels = levels.OrderBy(each => each.Experience).ToList();
      IsInitializedSelf = true;
    }

    public IExperienceLevelInfo GetExperienceLevelInfo(IExperienceInfo experience)
    {
      return _levels.LastOrDefault(each => each.Experience <= experience.Current);
    }

    public IEnumerable<IExperienceLevelInfo> GetExperienceLevels(IExperienceInfo from, IExperienceInfo to)
    {
      // A level counts when from < Experience <= to. From 180 to 300, only the level at 250 is
      // returned. ToList evaluates the query immediately.
      return _levels.Where(each => each.Experience > from.Current && each.Experience <= to.Current).ToList();
    }
  }
}
