using System;
using GalsaNia.Core.Game.Entities;
using GalsaNia.Core.Messages;

namespace GalsaNia.Quatatia.Modules.Info
{
    /// <summary>
    /// Asks for the in-game info panel of the given type to open over the entity.
    /// </summary>
    public class ShowIngameInfoMessage : MessageBase
    {
        public ShowIngameInfoMessage(object sender, Type ingameInfoType, GameEntity entity, bool animate, object data = null) : base(sender)
        {
            IngameInfoType = ingameInfoType;
            Entity = entity;
            Animate = animate;
            Data = data;
        }

        public Type IngameInfoType { get; private set; }
        public GameEntity Entity { get; private set; }
        public bool Animate { get; private set; }
        public object Data { get; private set; }
    }
}
