/*
 * Bus message that carries the entity whose construction has finished, along with the sender.
 */
using GalsaNia.Core.Game.Entities;
using GalsaNia.Core.Messages;

namespace GalsaNia.Quatatia.Modules.EventBuildings.messages
{
  public class FinishedConstructionMessage : MessageBase
  {
    public GameEntity Entity;
    public FinishedConstructionMessage(object sender, GameEntity entity) : base(sender)
    {
      this.Entity = entity;
    }
  }
}
