/*
 * An experience state: current and maximum experience, points and level.
 */
namespace GalsaNia.Quatatia.Modules.Experience
{
  public interface IExperienceInfo
  {
    ulong Current { get; }
    ulong Max { get; }
    ulong Points { get; }
    uint Level { get; }
  }
}
