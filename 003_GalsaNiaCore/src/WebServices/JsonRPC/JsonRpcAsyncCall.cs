/*
 * A JSON-RPC 2.0 call. PrepareMessage serialises the method, the message's requestId and the
 * parameters into a JSON body and also puts the method in a header. HandleResult sends a reply
 * whose error object is not null to OnError, and the result of any other reply to OnComplete.
 */
using GalsaNia.Core.Utils;

namespace GalsaNia.Core.WebServices.JsonRPC
{
    public class JsonRpcAsyncCall<T> : AsyncCall<T>
    {
        string Method;

        public JsonRpcAsyncCall( BaseService service, string url, string method )
            : base( service, url )
        {
            this.ContentType = "application/json; charset=utf-8";     
            this.Method = method;
        }

        public override void HandleResult( WebMessage message, string resultText )
        {
            Logger.Log( "[Json]HandleResult: " + resultText);
            // RemoteServices.Converter is a static property set in the RemoteServices constructor.
            var response = RemoteServices.Converter.DeserializeObject<JsonRpcResponse<T>>( resultText );
            
            // A reply that has neither an error nor a result still reaches FireResult, with
            // default(T).
            if( response.error != null )
            {
                
                this.FireError( JsonRpcErrorToWebError( response.error ) );
            }
            else                 
            {
                this.FireResult( response.result );
            }
        }

        protected WebError JsonRpcErrorToWebError( JsonRpcError jsonRpcError )
        {
            var webError = new WebError();
            webError.message = jsonRpcError.message;
            webError.data = jsonRpcError.data;
            webError.code = jsonRpcError.code;
            return webError;
        }

        public override void PrepareMessage( WebMessage message, params object[] parameters )
        {
            message.contentType = this.ContentType;
            message.url = Service.BuildUrl( Url );
            // The JSON id is message.requestId, which CreateMessage has already set.
            message.postData = buildPostData( message.requestId, parameters );
            message.headers[ "X-JSON-RPC" ] = Method;
        }

        private string buildPostData( int requestId, params object[] parameters )
        {
            var call = new JsonRpcCall();
            call.method = this.Method;
            call.id = requestId;
            call.@params = parameters;
            return RemoteServices.Converter.SerializeObject( call );
        }
    }
}
