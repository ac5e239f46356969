using System.Collections.Generic;
using GalsaNia.Quatatia.Modules.Commands;

namespace GalsaNia.Quatatia.WebServices.Batches
{
    public interface IBatchManager
    {
        /// <summary>
        /// Sends the command with its transfer data; the answer goes to the command's ActionDone.
        /// </summary>
        void Send(AbstractCommand command, Dictionary<string, object> data);
    }
}
