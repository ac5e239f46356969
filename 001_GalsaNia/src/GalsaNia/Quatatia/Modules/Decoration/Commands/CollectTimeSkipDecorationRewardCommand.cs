/*
 * Spends one skip of a time-skip decoration on a target entity. Locally it makes the target use a
 * skip, raises the decoration's use count and publishes a TimeskipUsedMessage. The server is then
 * sent the instance ids of both the decoration and the target.
 */
using System.Collections.Generic;
using GalsaNia.Core.Game.Entities;
using GalsaNia.Quatatia.Modules.Commands;
using GalsaNia.Quatatia.Modules.Rewards.TimeSkip;
using GalsaNia.Quatatia.Park;

namespace GalsaNia.Quatatia.Modules.Decoration.Commands
{
    /// <summary>
    /// Uses one of a time-skip decoration's skips on the chosen park object.
    /// </summary>
    public class CollectTimeSkipDecorationRewardCommand : AbstractCommand
    {
        private readonly TimeSkipDecoDataProvider _deco;
        private readonly GameEntity _target;

        public CollectTimeSkipDecorationRewardCommand(TimeSkipDecoDataProvider deco, GameEntity target)
        {
            _deco = deco;
            _target = target;
        }

        public override string CommandName
        {
            get { return "collectTimeSkipDecorationReward"; }
        }

        protected override void ExecuteCommand()
        {
            _target.GetModule<ITimeSkipable>().UseTimeSkip();
            // The count is raised before the message is published, so listeners see the new count.
            _deco.Data.times_used++;
            _messageBus.Publish(new TimeskipUsedMessage(this, _deco));
        }

        protected override void AddTransferData(Dictionary<string, object> data)
        {
            data.Add("decoration_instance_id", _deco.Data.id);
            data.Add("target_instance_id", _target.GetModule<ParkObjectDataProvider>().Data.id);
        }
    }
}
