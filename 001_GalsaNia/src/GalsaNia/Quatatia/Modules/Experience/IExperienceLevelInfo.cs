namespace GalsaNia.Quatatia.Modules.Experience
{
  /// <summary>
  /// A level, reached at Experience, which gives ExperiencePoints to spend.
  /// </summary>
  public interface IExperienceLevelInfo
  {
    uint Level { get; }
    ulong Experience { get; }
    uint ExperiencePoints { get; }
  }
}
