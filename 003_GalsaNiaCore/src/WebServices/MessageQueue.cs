/*
 * Outgoing and incoming queues with background sender threads. Send enqueues a message and raises
 * a signal. A worker waits for the signal, takes one message, POSTs it synchronously, and puts the
 * message with its result or error into the incoming queue. The owner polls that queue with
 * HasNewMessages and Receive. Each queue is guarded by a lock on itself, and the one static
 * CookieContainer is shared by every request. Messages sent before Init wait until Init starts a
 * worker.
 */
using GalsaNia.Core.Utils;
using System;
using System.Collections.Generic;
using System.Net;
using System.IO;
using System.Threading;

namespace GalsaNia.Core.WebServices
{
    public class MessageQueue : IWebMessageQueue
    {
        private Queue<WebMessage> incoming = new Queue<WebMessage>();
        /// <summary>
        /// This is an auto-reset event, so each wait uses up the signal; ProcessOutgoing sets it
        /// again while messages remain.
        /// </summary>
        private AutoResetEvent _OutgoingPendingSignal = new AutoResetEvent(false);
        private Queue<WebMessage> outgoing = new Queue<WebMessage>();
        /// <summary>
        /// Null until Init runs; Reset sets it back to null.
        /// </summary>
        private List<Thread> writeThreads = null;
        public static CookieContainer cookieContainer;
        
        public MessageQueue()
        {
        }

        public int Timeout
        { get; set;}

        public int MaxTimeout
        { get; set; }

        public virtual void Log(string logMessage)
        {
            Logger.Log("[MessageQueue] (" + Thread.CurrentThread.ManagedThreadId + "): " + logMessage);
        }

        public void Init()
        {
            if (MessageQueue.cookieContainer == null)
                MessageQueue.cookieContainer = new CookieContainer();

            // There is one worker, so messages go out one at a time in queue order, and their
            // replies reach the incoming queue in that same order.
            SpawnThreads( this, 1 );
        }
        
        private static void SpawnThreads(MessageQueue context, int count)
        {
            context.writeThreads = new List<Thread>();
            for( int i = 0; i < count; i++ )
            {
                var writeThread = new Thread( WriteOperation );
                // As background threads, the workers do not keep the process alive.
                writeThread.IsBackground = true;
                writeThread.Start( context );
                context.writeThreads.Add( writeThread );
            }
        }

        private static void WriteOperation( object param )
        {
            var queue = ( MessageQueue )param;
            
            while(true)
            {
                // Blocks until a message is available.
                var msg = queue.ProcessOutgoing();

                try
                {
                    // RequestSent and RequestResponded are raised on this worker thread, not on
                    // the thread that called Send.
                    OnRequestSent( msg.requestId );
                    
                    string resultText = WebRequestinJson ( msg.url, msg.postData , msg.contentType, msg.headers );
                    OnRequestResponded( msg.requestId, resultText );
                    queue.ProcessIncoming( msg, resultText );
                }
                catch( WebException ex )
                {
                    // An error status such as 500 carries a response that holds its connection until closed.
                    if( ex.Response != null )
                        ex.Response.Close();
                    // The failure status is stored on the message, so WebMessageManager can decide
                    // whether to retry.
                    queue.ProcessIncomingError( msg, ex.Message, ex.Status );
                }
                catch ( IOException ex )
                {
                    // IO failures are recorded as RequestCanceled, so they take the same retry
                    // path as web errors.
                    queue.ProcessIncomingError (msg, ex.Message, WebExceptionStatus.RequestCanceled );
                }

            }
        }

        public static event Action<int> RequestSent;

        public static void OnRequestSent ( int requestId )
        {
            Action<int> handler = RequestSent;
            if ( handler != null )
                handler ( requestId );
        }

        public static event Action<int, string> RequestResponded;

        public static void OnRequestResponded (int requestId ,string text)
        {
            Action<int, string> handler = RequestResponded;
            if ( handler != null )
                handler ( requestId,  text);
        }

        /// <summary>
        /// Sends a synchronous POST and returns the whole response body as a string; failures reach
        /// WriteOperation as exceptions.
        /// </summary>
        private static string WebRequestinJson( string url, string postData, string contentType,
                                                IDictionary<string, string> headers )
        {
            string Data = string.Empty;

            HttpWebRequest req = WebRequest.Create ( url ) as HttpWebRequest;
            if ( req != null )
            {
                req.Method = "POST";
                // Sends the body without first waiting for a 100 Continue reply.
                req.ServicePoint.Expect100Continue = false;
                // 30000 ms, which is 30 seconds.
                req.Timeout = 30000;

                if (MessageQueue.cookieContainer != null)
                    req.CookieContainer = MessageQueue.cookieContainer;

                if ( headers != null )
                {
                    foreach ( var header in headers )
                    {
                        req.Headers[ header.Key ] = header.Value;
                    }
                }

                req.ContentType = contentType;
                Logger.Log ( "[MessageQueuePost] " + postData );
                // Disposing the writer closes the request stream, which must happen before
                // GetResponse.
                using ( var writer = new StreamWriter ( req.GetRequestStream () ) )
                {
                    writer.Write ( postData );
                }
            }

            using ( HttpWebResponse resp = ( HttpWebResponse )req.GetResponse () )
            {
                Stream st = resp.GetResponseStream ();
                StreamReader sr = new StreamReader ( st );
                Data = sr.ReadToEnd();
                resp.Close ();
                st.Close ();
            }

            Logger.Log ( "[MessageQueueResp] " + Data );
            return Data; 
        }

        private WebMessage ProcessOutgoing()
        {
            WebMessage msgLocal = null;

            // Example: with two messages queued, the first wait uses the signal, one message is
            // dequeued, and 1 remains, so the signal is set again. The next wait passes, the
            // second message is dequeued, and with 0 left the signal is reset.
            _OutgoingPendingSignal.WaitOne();
            // This takes the same lock as Send, so the dequeue and the signal update cannot
            // interleave with a concurrent enqueue.
            lock (outgoing)
            {
                msgLocal = this.outgoing.Dequeue();
                if ( this.outgoing.Count > 0 )
                    _OutgoingPendingSignal.Set();
                else
                    _OutgoingPendingSignal.Reset();
            }

            return msgLocal;
        }

        private void ProcessIncoming( WebMessage msg, string result )
        {
            lock( incoming )
            {
                msg.result = result;
                // Success tells WebMessageManager to pass result on rather than retry.
                msg.status = WebExceptionStatus.Success;
                incoming.Enqueue( msg );                
            };
        }

        private void ProcessIncomingError( WebMessage msg, string error, WebExceptionStatus webExceptionStatus )
        {
            lock( incoming )
            {
                msg.error = error;
                msg.status = webExceptionStatus;
                incoming.Enqueue( msg );
            };
        }
        
        public bool HasNewMessages()
        {
            lock( incoming )
            {
                return incoming.Count > 0;
            }
        }

        /// <summary>
        /// Call this only after HasNewMessages returns true, because Queue.Dequeue throws
        /// InvalidOperationException when the queue is empty.
        /// </summary>
        public WebMessage Receive()
        {
            lock( incoming )
            {
                return incoming.Dequeue();
            }
        }

        public void Send( WebMessage msg )
        {
            lock( outgoing )
            {
                outgoing.Enqueue( msg );                
                // The signal is set inside the lock, after the message is in the queue, so a woken
                // worker always finds it.
                _OutgoingPendingSignal.Set();
            }
        }
        
        /// <summary>
        /// Aborts and forgets the worker threads. Queued messages stay where they are, and nothing
        /// is sent until Init runs again.
        /// </summary>
        public void Reset()
        {
            if( writeThreads != null )
            {
                lock( writeThreads )
                {
                    foreach( var writeThread in writeThreads )
                    {
                        if( writeThread != null )
                        {
                            writeThread.Abort();
                        }
                    }

                    writeThreads = null;
                }
            }
        }
    }
}
