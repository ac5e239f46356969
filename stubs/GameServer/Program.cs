// Stand-in for the game's server: it answers the game's remote calls from a data folder holding one
// JSON file per method, and does not rebuild the game's rules.
// Usage: mono GameServer.exe <port> [dataFolder]  (dataFolder defaults to data/ beside the exe)
using System;
using System.IO;
using System.Threading;

namespace GameServer
{
    public static class Program
    {
        public static int Main( string[] args )
        {
            int port;
            if( args.Length < 1 || !int.TryParse( args[ 0 ], out port ) )
            {
                Console.Error.WriteLine( "usage: GameServer.exe <port> [dataFolder]" );
                return 1;
            }

            var dataFolder = args.Length > 1 ? args[ 1 ] : Path.Combine( AppDomain.CurrentDomain.BaseDirectory, "data" );
            var server = new StandInServer( port, dataFolder, Console.Out );
            server.Start();
            Console.WriteLine( "Game server stand-in on " + server.Prefix + ", data from " + Path.GetFullPath( dataFolder ) );
            Thread.Sleep( Timeout.Infinite );
            return 0;
        }
    }
}
