/*
 * Batches calls into one request. AddCall collects each call with its prepared message, and
 * PrepareMessage builds a body that is a JSON array of the inner bodies. HandleResult deserialises
 * a JSON array of reply strings and passes each one to the call at the same position. With a
 * single call, the body is rebuilt from its original parameters with a generated "msg_" id as the
 * first parameter; WebMessageManager rewrites that prefix to "r_msg_" on retry.
 */
using System;
using System.Collections.Generic;
using GalsaNia.Core.Utils;

namespace GalsaNia.Core.WebServices
{
    public class MultiAsyncCall : IAsyncCall
    {        
        public const string BASIC_MESSAGE_ID_PREFIX = "msg_";
        public const string RETRY_MESSAGE_ID_PREFIX = "r_msg_";

        /// <summary>
        /// The order of this list is the order in which replies are matched to calls.
        /// </summary>
        private readonly IList< Entry > _calls;
        private readonly string _url;
        /// <summary>
        /// Static, so the ids run in one sequence across all instances.
        /// </summary>
        private static uint _lastCallId = 0;
 
        public MultiAsyncCall( string url )
        {
            _calls = new List< Entry >();
            _url = url;
        }

        public void AddCall( IAsyncCall call, WebMessage message )
        {
            var requestId = message.requestId;            
            _calls.Add( new Entry() { Call = call, Message = message } );
        }
        
        /// <summary>
        /// results[i] goes to _calls[i]. A reply array longer than _calls throws from the list
        /// indexer, and a shorter one leaves the remaining calls without a reply.
        /// </summary>
        public void HandleResult( WebMessage message, string resultText )
        {
           
            try
            {
                var results = RemoteServices.Converter.DeserializeObject< string[] >( resultText );

                for( int index = 0; index < results.Length; index++ )
                {
                    _calls[ index ].Call.HandleResult( message, results[ index ] );
                }
            }
            catch( Exception e )
            {
                // A NullReferenceException is rethrown without logging; any other exception is
                // logged with the reply text and then rethrown.
                if( e is NullReferenceException )
                    throw;
                
                Logger.Log( e.GetType().Name + ": "+ e.Message + "\r\nText: " + resultText + "\r\n" + e.StackTrace, LogLevel.Error );
                throw;
            }
        }
        
        public void HandleError( string errorText )
        {
        }

        public void HandleTimeout( string errorText )
        {
        }

        public void PrepareMessage( WebMessage message )
        {			
			message.contentType = "application/x-www-form-urlencoded; charset=utf-8";
            message.url = _url;

            if( _calls.Count == 1 )
            {
                var callId = GetNextCallId();

				// The single entry's message must have originalParameters and currentPostData set;
				// the new message then refers to those same objects.
				message.originalParameters = _calls[ 0 ].Message.originalParameters;
				message.currentPostData = _calls[ 0 ].Message.currentPostData;
				
				// For example, parameters (a, b) with call id 42 become ("msg_42", a, b).
				var paramsBuffer = new object[ message.originalParameters.Length + 1 ];
				
				paramsBuffer[ 0 ] = BASIC_MESSAGE_ID_PREFIX + callId;
				Array.Copy( message.originalParameters, 0, paramsBuffer, 1, message.originalParameters.Length );
				message.currentPostData.@params = paramsBuffer;
				
                message.BuildPostData();
                // The single body is wrapped as a one-element string array, so both branches send
                // a JSON array of strings.
                message.postData = RemoteServices.Converter.SerializeObject( new[] { message.postData } );
            }
            else
            {
                var messageStrings = new string[ _calls.Count ];
                
                int index = 0;
                foreach( var entry in _calls )
                {
                    Logger.Log( "[RPC:b]" + entry.Message.postData );
                    messageStrings[ index ] = entry.Message.postData;
                    ++index;
                }

                // Each body is copied as it is; no "msg_" id is added in this branch.
                message.postData = RemoteServices.Converter.SerializeObject( messageStrings );   
                Logger.Log( "[Resend:b]Resend logic cannot be used for this message because it contains multiple calls: " + message.postData, LogLevel.Warning );
            }
        }

        class Entry
        {
            public IAsyncCall Call;
            public WebMessage Message;
        }

        /// <summary>
        /// The first call picks a random start, and each call adds one: a start of 500 gives 501,
        /// then 502.
        /// </summary>
        private static uint GetNextCallId()
        {
            if( _lastCallId == 0 )
            {
                var rnd = new Random();
                // The start lies between 1 and int.MaxValue - 10001, far below uint.MaxValue.
                _lastCallId = ( uint )rnd.Next( 1, int.MaxValue - 10000 );
            }                
            
            // Just to avoid overflow. Safely; the message ID is a string in json
			if( _lastCallId == uint.MaxValue )
			{
                var rnd = new Random();
                _lastCallId = ( uint )rnd.Next( 1, int.MaxValue - 10000 );
			}
				
			++_lastCallId;
            return _lastCallId;
        }
    }
}
