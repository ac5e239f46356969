/*
 * Sends each command as its own call on the "batch" service, naming the method after the command's
 * CommandName and passing the data dictionary with it. On success, the raw JToken reply is wrapped
 * with the command name and given to the command's ActionDone. On error it is only logged, so
 * ActionDone is not called.
 */
using System.Collections.Generic;
using GalsaNia.Core.Utils;
using GalsaNia.Core.WebServices;
using GalsaNia.Quatatia.Modules.Commands;
using Newtonsoft.Json.Linq;

namespace GalsaNia.Quatatia.WebServices.Batches
{
    /// <summary>
    /// Client for the "batch" service: each command is one call named after the command.
    /// </summary>
    public class BatchManager : BaseService, IBatchManager
    {
        public BatchManager(IRemoteServices remoting) : base(remoting, "batch")
        {
        }

        public void Send(AbstractCommand command, Dictionary<string, object> data)
        {
            // The name is read once and shared by the call, the result and the error log.
            var name = command.CommandName;
            new UpJsonCall<JToken>(this, name).Call(
                result => command.ActionDone(new ExecutionBatchResult { command = name, data = result }),
                error => Logger.Log("[Batch]Error during " + name + ": " + error.message, LogLevel.Error),
                data);
        }
    }
}
