/*
 * Entry point for remote calls. Configure reads the endpoint, the credentials and the retry and
 * timeout settings. QueueMessage adds a Basic Authorization header, a gzip Accept-Encoding header
 * and the endpoint URL to a message, then hands it with its call to the WebMessageManager. Once
 * registered through SetUpdater, TimedUpdate lets the manager handle one finished reply per tick.
 * Converter is static, so the last instance constructed sets it for all messages.
 */
using System;
using System.Net;
using GalsaNia.Core.Application;
using GalsaNia.Core.Utils;
using System.Text;

namespace GalsaNia.Core.WebServices
{
    public class RemoteServices : IUpdatable, IConfigurable, IRemoteServices
    {
        public RemoteServices( IJsonConverter converter, IWebMessageQueue queue )
        {
            // The manager's constructor calls queue.Init, which starts the send worker.
            this.Queue = new WebMessageManager( queue );
            Converter = converter;
        }

        public static IJsonConverter Converter { get; set; }

        protected WebMessageManager Queue { get; set; }
        private WebServer _ws;

        public string Endpoint { get; set; }
        public string Credentials { get; set; }

        public void Configure( IConfig config )
        {
            Endpoint = config.GetValue( "remote/endpoint" );
            Credentials = config.GetValue( "remote/credentials" );
            // Each numeric setting must parse as an integer, or Configure throws.
            Queue.MaxRetries = int.Parse( config.GetValue( "maxRetries" ) );
            Queue.Timeout = int.Parse( config.GetValue( "timeout" ) );
            Queue.MaxTimeout = int.Parse( config.GetValue( "maxTimeout" ) );
            Logger.Log( "[RPC:g]Endpoint set to " + Endpoint + " maxTimeouts: " + Queue.MaxRetries );
        }
        /// <summary>
        /// Builds an HTML page that echoes the raw URL and the query pairs, HTML-encoded. Each pair
        /// is appended as "key: value" with no separator between pairs.
        /// </summary>
        public static string SendResponse( HttpListenerRequest request )
        {
            string text = request.RawUrl;
            foreach( string key in request.QueryString.Keys )
            {
                text = text + key + ": " + request.QueryString[key];
            }
            return string.Format( "<HTML><BODY>My web page.<br>{0}</BODY></HTML>", WebUtility.HtmlEncode( text ) );
        }

        public void SetUpdater( IUpdater updater )
        {
            updater.AddUpdatable( this );
        }

        public bool TimedUpdate( float dtime )
        {
            Queue.Update();
            return true;
        }

        public WebMessage CreateMessage()
        {
            return WebMessage.CreateMessage();
        }

        public void QueueMessage( IAsyncCall call, WebMessage message )
        {
            Logger.Log( "[Remoting:m]Message " + message + " queued." );

            // Credentials must not be null, so Configure has to run first; an empty string adds no
            // Authorization header.
            if ( Credentials.Length > 0 )
            {
                // The header value is the Base64 text of the credentials' bytes in
                // Encoding.Default.
                byte[] bytes = Encoding.Default.GetBytes ( Credentials );
                string encodedCredentials = Convert.ToBase64String ( bytes );
                message.headers[ "Authorization" ] = "Basic " + encodedCredentials;
            }

            // These replace the content type and url set by the call's PrepareMessage, so every
            // message goes form-encoded to Endpoint.
            message.contentType = "application/x-www-form-urlencoded; charset=utf-8";
            message.url = Endpoint;

			message.headers [ "Accept-Encoding" ] = "gzip";
            Logger.Log ( "[RPC:b]" + message.postData ); 
            Queue.QueueMessage( call, message );


        }
    }
}
