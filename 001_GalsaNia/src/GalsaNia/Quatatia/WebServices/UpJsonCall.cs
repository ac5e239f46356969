/*
 * Sends one named method of a service as a JSON-RPC request and unpacks the typed reply.
 * PrepareMessage posts every call to the service's base URL and puts the service name, method,
 * parameters and request id in the body. HandleResult deserializes the response envelope and
 * passes it on to either FireError or FireResult.
 */
using GalsaNia.Core.WebServices;
using GalsaNia.Core.WebServices.JsonRPC;

namespace GalsaNia.Quatatia.WebServices
{
    /// <summary>
    /// A call to one method of a game service: posts a WebMessagePostData and reads the reply
    /// envelope; an error in the envelope goes to OnError.
    /// </summary>
    public class UpJsonCall<T> : AsyncCall<T>
    {
        private readonly string _method;

        public UpJsonCall(BaseService service, string method) : base(service, method)
        {
            _method = method;
        }

        public override void PrepareMessage(WebMessage message, params object[] parameters)
        {
            message.contentType = ContentType;
            // The URL carries no method path; the method travels in the post body instead.
            message.url = Service.BuildUrl("");
            // Null parameters become an empty array, so the posted params is never null.
            message.originalParameters = parameters ?? new object[0];
            message.currentPostData = new WebMessagePostData
            {
                source = Service.Name,
                method = _method,
                @params = message.originalParameters,
                id = message.requestId
            };
            // Built only after currentPostData is set, since the post data is serialized from it.
            message.BuildPostData();
        }

        public override void HandleResult(WebMessage message, string resultText)
        {
            var response = RemoteServices.Converter.DeserializeObject<JsonRpcResponse<T>>(resultText);
            // An envelope with an error always goes to FireError, even if it also holds a result.
            if (response.error != null)
            {
                FireError(new WebError { message = response.error.message, code = response.error.code, data = response.error.data });
            }
            else
            {
                FireResult(response.result);
            }
        }
    }
}
