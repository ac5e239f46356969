/*
 * Re-runs a task's check each time a BuildingChargedMessage is published, so the progress, such as
 * ChargedProgress, is read again.
 */
using System;
using GalsaNia.Core.Messages;
using GalsaNia.Quatatia.Modules.Extensions.Messages;
using GalsaNia.Quatatia.Modules.Tasks;

namespace GalsaNia.Quatatia.Modules.Extension.Tasks
{
    public class ChargedTrigger : ITaskTrigger
    {
        private readonly IMessageBus _bus;

        public ChargedTrigger(IMessageBus bus)
        {
            _bus = bus;
        }

        public void Attach(Action check)
        {
            _bus.Subscribe<BuildingChargedMessage>(message => check());
        }
    }
}
