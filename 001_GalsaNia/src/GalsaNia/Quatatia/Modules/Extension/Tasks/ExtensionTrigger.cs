/*
 * Re-runs a task's check whenever ParkExtendedMessage is published; ExtendParkCommand publishes it
 * after a purchase.
 */
using System;
using GalsaNia.Core.Messages;
using GalsaNia.Quatatia.Modules.Tasks;
using GalsaNia.Quatatia.Park.Messages;

namespace GalsaNia.Quatatia.Modules.Extension.Tasks
{
    public class ExtensionTrigger : ITaskTrigger
    {
        private readonly IMessageBus _bus;

        public ExtensionTrigger(IMessageBus bus)
        {
            _bus = bus;
        }

        public void Attach(Action check)
        {
            _bus.Subscribe<ParkExtendedMessage>(message => check());
        }
    }
}
