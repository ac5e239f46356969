/*
 * Shape of a reply; HandleResult checks error first and reads result only when error is null.
 */
namespace GalsaNia.Core.WebServices.JsonRPC
{
    public class JsonRpcResponse<T>
    {
        public JsonRpcError error;
        public T result;
        public string id;
        public string jsonrpc;
    }
}
