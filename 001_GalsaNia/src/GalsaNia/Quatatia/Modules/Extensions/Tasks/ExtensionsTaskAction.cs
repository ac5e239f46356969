/*
 * Performs a task's "go there" by publishing a FocusMessage for a target cell. For a charge task,
 * the target is the center cell of the own park's building with the id. Otherwise it is the middle
 * cell of the extension's definition.
 */
using System.Linq;
using GalsaNia.Core.Game;
using GalsaNia.Core.Game.Input;
using GalsaNia.Core.Messages;
using GalsaNia.Core.Service;
using GalsaNia.Quatatia.Modules.Extension;
using GalsaNia.Quatatia.Modules.Mongo;
using GalsaNia.Quatatia.Park;

namespace GalsaNia.Quatatia.Modules.Extensions.Tasks
{
    /// <summary>
    /// A task's "go there": focuses the shrine to charge, or the middle of the extension to open.
    /// </summary>
    public class ExtensionsTaskAction
    {
        private readonly string _id;
        private readonly bool _isChargeTask;

        public ExtensionsTaskAction(string id, bool isChargeTask)
        {
            _id = id;
            _isChargeTask = isChargeTask;
        }

        public void Do()
        {
            Cell target;
            if (_isChargeTask)
            {
                // First throws if no building in the own park has this id.
                target = ServiceLocator.Instance.GetService<IInstanceManager>().Own.EntityManager
                    .GetEntitiesOfType(GameEntityTypeStone.BUILDINGS)
                    .First(each => each.GetModule<BuildingDataProvider>().Data.id == _id).Spatial.CenterCell;
            }
            else
            {
                // The same string id is cast to MongoId here, while charge tasks compare it as a
                // string.
                var def = ServiceLocator.Instance.GetService<IExtensionManager>().GetExtensionDef((MongoId)_id);
                // Integer division rounds down: an extension at (10, 20) that is 5 wide and 4 high
                // gives cell (12, 22).
                target = Cell.GetCell(def.Position.X + def.Width / 2, def.Position.Y + def.Height / 2);
            }
            ServiceLocator.Instance.GetService<IMessageBus>().Publish(new FocusMessage(target, this));
        }
    }
}
