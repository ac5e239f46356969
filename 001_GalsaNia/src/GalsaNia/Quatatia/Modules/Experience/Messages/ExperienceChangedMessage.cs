/*
 * Bus message describing an experience change on an entity with before and after states;
 * ExperienceModule passes a snapshot as old value and its live record as new value.
 */
using GalsaNia.Core.Game.Entities;
using GalsaNia.Core.Messages;

namespace GalsaNia.Quatatia.Modules.Experience.Messages
{
  public class ExperienceChangedMessage : MessageBase
  {
    public ExperienceChangedMessage(object sender, GameEntity owner, IExperienceInfo oldValue, IExperienceInfo newValue)
      : base(sender)
    {
      this.Owner = owner;
      this.OldValue = oldValue;
      this.NewValue = newValue;
    }

    public GameEntity Owner { get; private set; }
    public IExperienceInfo OldValue { get; private set; }
    public IExperienceInfo NewValue { get; private set; }
  }
}
