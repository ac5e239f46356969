/*
 * Asks for an in-game info panel to be hidden, with or without animation, for one entity.
 */
using System;
using GalsaNia.Core.Game.Entities;
using GalsaNia.Core.Messages;

namespace GalsaNia.Quatatia.Modules.Info
{
    public class HideIngameInfoMessage : MessageBase
    {
        public HideIngameInfoMessage(object sender, Type ingameInfoType, GameEntity entity, bool animate) : base(sender)
        {
            // The panel is named by its component type, for example ExtensionIngameInfo, so one
            // message type serves every kind of panel.
            IngameInfoType = ingameInfoType;
            Entity = entity;
            Animate = animate;
        }

        public Type IngameInfoType { get; private set; }
        public GameEntity Entity { get; private set; }
        public bool Animate { get; private set; }
    }
}
