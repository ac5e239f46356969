using Newtonsoft.Json.Linq;

namespace GalsaNia.Quatatia.WebServices.Batches
{
    /// <summary>
    /// The server's answer to one command.
    /// </summary>
    public class ExecutionBatchResult
    {
        public string command;
        public JToken data;
    }
}
