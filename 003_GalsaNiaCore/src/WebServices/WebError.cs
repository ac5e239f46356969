/*
 * Error passed to OnError handlers. HandleError and HandleTimeout set only message, while JSON-RPC
 * errors also fill in code and data.
 */
namespace GalsaNia.Core.WebServices
{
    public class WebError
    {
        public string message;
        public int code;
        public object[] data;
    }
}
