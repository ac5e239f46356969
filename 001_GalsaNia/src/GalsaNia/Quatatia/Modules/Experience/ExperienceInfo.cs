/*
 * Snapshot of an experience state, copying current, max, points and level from another
 * IExperienceInfo so later changes to the source don't alter it.
 */
namespace GalsaNia.Quatatia.Modules.Experience
{
  public class ExperienceInfo : IExperienceInfo
  {
    public ExperienceInfo(IExperienceInfo info)
    {
      this.Current = info.Current;
      this.Max = info.Max;
      this.Points = info.Points;
      this.Level = info.Level;
    }

    public ulong Current { get; private set; }
    public ulong Max { get; private set; }
    public ulong Points { get; private set; }
    public uint Level { get; private set; }
  }
}
