/*
 * Error object of a JSON-RPC reply, which JsonRpcAsyncCall copies field by field into a WebError.
 */
namespace GalsaNia.Core.WebServices.JsonRPC
{
    public class JsonRpcError
    {
        public int code;
        public string message;
        public object[] data;
    }
}
