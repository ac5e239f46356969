/*
 * Base class for a typed remote call. Call wraps the caller's callbacks in one-shot handlers on
 * OnComplete and OnError, has the subclass's PrepareMessage fill in a new message, and queues it
 * with the service's remote services. When the reply comes, HandleResult, HandleError or
 * HandleTimeout fires the events. The first wrapper to see a firing sets _replyTaken, so the later
 * wrappers skip it, and that wrapper then removes both of its handlers.
 */
using System;

namespace GalsaNia.Core.WebServices
{
    public abstract class AsyncCall<T> : IAsyncCall
    {
        public readonly BaseService Service;
        public readonly string Url;
        private Action<T> OnCompleteInvoker;
        private Action<WebError> OnErrorInvoker;
        // Set when a pending Call takes the reply being fired, so one reply reaches one Call.
        private bool _replyTaken;

        public AsyncCall( BaseService service, string url )
        {
            // This is the default content type; subclasses can replace it through the protected
            // setter.
            this.ContentType = "application/x-www-form-urlencoded; charset=utf-8";
            this.Url = url;
            this.Service = service;
        }

        public string ContentType { get; protected set; }

        public event Action<T> OnComplete
        {
            add { OnCompleteInvoker += value; }

            remove { OnCompleteInvoker -= value; }
        }
        
        public event Action<WebError> OnError
        {
            add { OnErrorInvoker += value; }

            remove { OnErrorInvoker -= value; }
        }
        
        public abstract void HandleResult( WebMessage message, string resultText );

        public void HandleError( string errorText )
        {
            this.FireError( new WebError() { message = errorText } );
        }

        /// <summary>
        /// HandleError and HandleTimeout both end in OnError, but go through separate virtual
        /// methods so a subclass can override each one on its own.
        /// </summary>
        public void HandleTimeout( string errorText )
        {
            this.FireTimeout( new WebError() { message = errorText } );
        }

        protected virtual void FireError( WebError error )
        {
            // The flag is cleared before invoking, so the first pending wrapper can claim this
            // firing even though an earlier reply left the flag set.
            _replyTaken = false;
            Action<WebError> onError = this.OnErrorInvoker;
            if( onError != null )
                onError( error );
        }

        protected virtual void FireTimeout( WebError error )
        {
            _replyTaken = false;
            Action<WebError> onError = this.OnErrorInvoker;
            if( onError != null )
                onError( error );
        }

        protected void FireResult( T result )
        {
            _replyTaken = false;
            // Invoking a local copy keeps the invocation list fixed while wrappers remove
            // themselves during the call.
            Action<T> onComplete = this.OnCompleteInvoker;
            if( onComplete != null )
                onComplete( result );
        }
        
        /// <summary>
        /// Subclasses fill in the message's url, body and headers from the given parameters.
        /// </summary>
        public abstract void PrepareMessage( WebMessage message, params object[] parameters );

        /// <summary>
        /// The callbacks are attached to the shared events before the message is queued, so they
        /// are in place when the reply comes in. Replies come back in the order the messages were
        /// queued, and each one goes to the oldest pending Call only.
        /// </summary>
        public void Call( Action<T> callback, Action<WebError> errorCallback = null, params object[] @params )
        {
            // Both are declared as null first, so each lambda can refer to both wrappers when it
            // unsubscribes.
            Action<T> internalCallback = null;
            Action<WebError> internalErrorCallback = null;

            internalCallback = response => {
                // A wrapper that comes later in the same firing returns here and stays subscribed
                // for the next reply.
                if( _replyTaken ) return;
                _replyTaken = true;
                try
                {                    
                    if( callback != null ) 
                         callback( response );
                }
                finally
                {
                    // Unsubscribing in finally removes the wrapper even when the caller's callback
                    // throws.
                    this.OnComplete -= internalCallback;
                    this.OnError -= internalErrorCallback;
                }
            };
            this.OnComplete += internalCallback;

            // This mirrors the success wrapper: whichever of the two runs first for this Call
            // removes both.
            internalErrorCallback = error => {
                if( _replyTaken ) return;
                _replyTaken = true;
                try
                {
                    if( errorCallback != null )
                        errorCallback( error );
                }
                finally
                {
                    this.OnComplete -= internalCallback;
                    this.OnError -= internalErrorCallback;
                }
            };
            this.OnError += internalErrorCallback;

            // CreateMessage gives the message a new requestId before PrepareMessage uses it.
            var message = Service.RemoteServices.CreateMessage();
            PrepareMessage( message, @params );
            this.Service.RemoteServices.QueueMessage( this, message );
        }

        
    }

    /// <summary>
    /// Its events fire only when FireError or FireResult is called directly.
    /// </summary>
    public class AsyncCallStub< T >
    {
        public AsyncCallStub( string method, string url )
        {
        }

        public event Action<T> onComplete;
        public event Action<WebError> onError;

        public void FireError( WebError error )
        {
            var del = this.onError;
            if( del != null )
                del( error );
        }

        public void FireResult( T result )
        {
            var del = this.onComplete;
            if( del != null )
                del( result );
        }
    }
}
