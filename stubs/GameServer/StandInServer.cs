/*
 * Start opens the listener and a background thread running Serve, which handles requests one at a
 * time in arrival order. An exception in Handle is logged and answered with status 500, and Stop
 * ends the loop by closing the listener. A POST goes through Answer, which passes a single call,
 * or each string of a batch array, to AnswerCall. AnswerCall maps the method to a file only when
 * it is a bare file name. Bad JSON and unknown methods still get HTTP 200, with JSON-RPC errors
 * -32700 and -32601.
 */
using System;
using System.IO;
using System.Linq;
using System.Net;
using System.Text;
using System.Threading;
using GalsaNia.Core.WebServices;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace GameServer
{
    /// <summary>
    /// HttpListener on 127.0.0.1. A POST body (read as text whatever its content type) is one call,
    /// a JSON-RPC call or a WebMessagePostData (method, params, id), or a JSON array of such bodies
    /// as strings. Each call is answered with the JsonRpcResponse envelope whose result is the
    /// content of &lt;dataFolder&gt;/&lt;method&gt;.json, an array with an array of the replies as
    /// strings. Any other request gets the page of RemoteServices.SendResponse.
    /// </summary>
    public class StandInServer
    {
        public const int ParseError = -32700;
        public const int MethodNotFound = -32601;

        private readonly HttpListener _listener = new HttpListener();
        private readonly string _dataFolder;
        private readonly TextWriter _log;

        public StandInServer( int port, string dataFolder, TextWriter log )
        {
            Prefix = "http://127.0.0.1:" + port + "/";
            _listener.Prefixes.Add( Prefix );
            _dataFolder = dataFolder;
            _log = TextWriter.Synchronized( log );
        }

        public string Prefix { get; private set; }

        public void Start()
        {
            _listener.Start();
            new Thread( Serve ) { IsBackground = true }.Start();
        }

        public void Stop()
        {
            _listener.Close();
        }

        private void Serve()
        {
            while( true )
            {
                HttpListenerContext context;
                try
                {
                    context = _listener.GetContext();
                }
                catch( Exception )
                {
                    // Thrown once the listener is closed.
                    return;
                }

                try
                {
                    Handle( context );
                }
                catch( Exception e )
                {
                    _log.WriteLine( "  failed: " + e.Message );
                    try
                    {
                        context.Response.StatusCode = 500;
                        context.Response.Close();
                    }
                    catch( ObjectDisposedException )
                    {
                        // Stop closed the listener, and with it this response, during the call.
                        return;
                    }
                }
            }
        }

        private void Handle( HttpListenerContext context )
        {
            var request = context.Request;
            _log.WriteLine( "{0} {1} Authorization: {2}", request.HttpMethod, request.RawUrl, request.Headers[ "Authorization" ] ?? "-" );

            string reply;
            if( request.HttpMethod == "POST" )
            {
                string body;
                using( var reader = new StreamReader( request.InputStream, Encoding.UTF8 ) )
                    body = reader.ReadToEnd();
                _log.WriteLine( "  <- " + body );
                reply = Answer( body );
                context.Response.ContentType = "application/json; charset=utf-8";
            }
            else
            {
                reply = RemoteServices.SendResponse( request );
                context.Response.ContentType = "text/html; charset=utf-8";
            }
            _log.WriteLine( "  -> " + reply );

            var bytes = Encoding.UTF8.GetBytes( reply );
            context.Response.ContentLength64 = bytes.Length;
            context.Response.OutputStream.Write( bytes, 0, bytes.Length );
            context.Response.Close();
        }

        private string Answer( string body )
        {
            if( !body.TrimStart().StartsWith( "[" ) )
                return AnswerCall( body ).ToString( Formatting.None );

            var replies = JArray.Parse( body ).Select( call => AnswerCall( ( string )call ).ToString( Formatting.None ) );
            return new JArray( replies ).ToString( Formatting.None );
        }

        private JObject AnswerCall( string body )
        {
            JObject call;
            try
            {
                call = JObject.Parse( body );
            }
            catch( JsonException e )
            {
                return Reply( null, "error", Error( ParseError, "Parse error: " + e.Message, null ) );
            }

            var method = ( string )call[ "method" ];
            // A method is a plain file name inside the data folder.
            var file = string.IsNullOrEmpty( method ) || method != Path.GetFileName( method ) ? null : Path.Combine( _dataFolder, method + ".json" );
            if( file == null || !File.Exists( file ) )
                return Reply( call[ "id" ], "error", Error( MethodNotFound, "Method not found: " + method, method ) );

            return Reply( call[ "id" ], "result", JToken.Parse( File.ReadAllText( file ) ) );
        }

        private static JObject Error( int code, string message, string data )
        {
            return new JObject { { "code", code }, { "message", message }, { "data", data == null ? null : new JArray( data ) } };
        }

        private static JObject Reply( JToken id, string key, JToken value )
        {
            return new JObject { { key, value }, { "id", id }, { "jsonrpc", "2.0" } };
        }
    }
}
