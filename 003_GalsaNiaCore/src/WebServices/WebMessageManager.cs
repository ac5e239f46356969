/*
 * Links calls to the message queue. QueueMessage records each call under its message's requestId
 * and sends the message. Update takes at most one finished message per tick and looks up its call.
 * It then passes the result on, resends a failed message while tries is below MaxRetries, or
 * reports the failure through HandleTimeout.
 */
using GalsaNia.Core.Utils;
using System.Collections.Generic;

namespace GalsaNia.Core.WebServices
{
    public class WebMessageManager
    {
        public int MaxRetries { get; set; }
        /// <summary>
        /// Write-only; the value goes straight to the queue.
        /// </summary>
        public int Timeout { set { this.messageQueue.Timeout = value; } }
        public int MaxTimeout { set { this.messageQueue.MaxTimeout = value; } }
		
        private IWebMessageQueue messageQueue;
        private Dictionary< int, IAsyncCall > calls = new Dictionary<int, IAsyncCall>();

        public WebMessageManager( IWebMessageQueue queue )
        {
            // This default holds until Configure sets maxRetries.
            this.MaxRetries = 2;
            this.messageQueue = queue;
            this.messageQueue.Init();
        }

        public void Update()
        {
            // Only one message is handled per Update, so a backlog drains over several ticks.
            if( messageQueue.HasNewMessages() )
            {                               
                var message = messageQueue.Receive();
                // The entry is removed before handling; a retry puts it back under the same id so
                // the resent reply finds its call.
                var call = calls[ message.requestId ];
                calls.Remove( message.requestId );

                if( message.status != System.Net.WebExceptionStatus.Success )
                {
                    // With MaxRetries 2, QueueMessage sets tries to 1. The first failure resends
                    // with tries 2. On the second failure 2 < 2 is false, so it goes to
                    // HandleTimeout, making two attempts in all.
                    if (message.tries < MaxRetries )
                    {
                        Logger.Log( "[Resend:b]Retry remote call due to error " + message.error, LogLevel.Warning );

                        ++message.tries;
                        calls[ message.requestId ] = call;
                        this.UpdateMessageToResend( message );
                        this.messageQueue.Send( message );
                    }
                    else
                    {
                        // Every final failure, not only a timeout, is reported through
                        // HandleTimeout.
                        call.HandleTimeout( message.error );
                        Logger.Log( "WebException (" + message.status.ToString() +") during calling " + message.postData + ": " + message.error, LogLevel.Error );                        
                    }
                }
                else
                {
                    call.HandleResult( message, message.result );
                }
            }
        }

        public void QueueMessage( IAsyncCall call, WebMessage message )
        {
            message.status = System.Net.WebExceptionStatus.Success;
            message.tries = 1;
            calls[ message.requestId ] = call;
            this.messageQueue.Send( message );
        }

        private void UpdateMessageToResend( WebMessage message )
        {
            if( message.postData != null )
            {
                // Replaces every "msg_" in the body. "msg_5" becomes "r_msg_5", and a second retry
                // turns that into "r_r_msg_5".
                message.postData = message.postData.Replace( MultiAsyncCall.BASIC_MESSAGE_ID_PREFIX, MultiAsyncCall.RETRY_MESSAGE_ID_PREFIX );
            }
            else
                Logger.Log( "[Resend:b]Need to resend message but cannot add retry message id ...", LogLevel.Warning );
        }
    }
}
