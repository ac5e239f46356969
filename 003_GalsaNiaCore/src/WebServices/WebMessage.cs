/*
 * One HTTP request and its outcome. A call's PrepareMessage and RemoteServices fill in the request
 * fields, the send thread stores the result or error and the status, and WebMessageManager counts
 * tries. Instances come only from CreateMessage.
 */
using System.Collections.Generic;
using System.Net;

namespace GalsaNia.Core.WebServices
{
    public class WebMessage
    {
        public object[] originalParameters;
        public WebMessagePostData currentPostData;
        public string postData;
        public string url;
		public string contentType;                
        public string result;
        public string error;
        public int requestId;
        public IDictionary<string, string> headers = new Dictionary<string, string>();
        public WebExceptionStatus status;
        public int tries = 0;
        
        private WebMessage()
        {
        }

        static int _requstId = 0;
        
        public static WebMessage CreateMessage()
        {
            var message = new WebMessage();
            // The first message gets 1, the next 2, and so on; requestId is the key of
            // WebMessageManager's call map.
            message.requestId = _requstId = _requstId + 1;

            return message;
        }

        public void BuildPostData()
        {
            // Needs currentPostData to be set and the static converter to be assigned.
            postData = RemoteServices.Converter.SerializeObject( currentPostData );
        }

        public override string ToString()
        {
            return string.Format( "Url: {0}", url );
        }
    }

}
