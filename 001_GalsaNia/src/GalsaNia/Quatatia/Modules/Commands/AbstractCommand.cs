using System.Collections.Generic;
using GalsaNia.Core.Messages;
using GalsaNia.Core.Service;
using GalsaNia.Quatatia.WebServices.Batches;

namespace GalsaNia.Quatatia.Modules.Commands
{
    /// <summary>
    /// A player action: Execute applies it locally at once, then sends its name and transfer data
    /// to the server; the server's answer comes back to ActionDone.
    /// </summary>
    public abstract class AbstractCommand
    {
        protected IMessageBus _messageBus;
        protected ICoroutineStarter _coroutineStarter;

        protected AbstractCommand()
        {
            _messageBus = ServiceLocator.Instance.GetService<IMessageBus>();
            _coroutineStarter = ServiceLocator.Instance.GetService<ICoroutineStarter>();
        }

        public abstract string CommandName { get; }

        public void Execute()
        {
            ExecuteCommand();
            var data = new Dictionary<string, object>();
            AddTransferData(data);
            ServiceLocator.Instance.GetService<IBatchManager>().Send(this, data);
        }

        protected abstract void ExecuteCommand();

        protected virtual void AddTransferData(Dictionary<string, object> data)
        {
        }

        /// <summary>
        /// The server has carried out the command.
        /// </summary>
        public virtual void ActionDone(ExecutionBatchResult result)
        {
        }
    }
}
