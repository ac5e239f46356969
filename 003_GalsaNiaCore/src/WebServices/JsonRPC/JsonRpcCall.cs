/*
 * Shape of the request body; jsonrpc defaults to "2.0", and id carries the message's requestId.
 */
namespace GalsaNia.Core.WebServices.JsonRPC
{
    public class JsonRpcCall
    {
        public string method;
        public object[] @params;
        public int id;
        public string jsonrpc = "2.0";
    }
}
