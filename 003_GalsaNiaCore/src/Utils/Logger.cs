/*
 * Static logging hub: each message goes to the LoggingMessage subscribers and is dropped when
 * there are none. A WebError is flattened into one error-level message. A stopwatch started in the
 * static constructor lets TimeLog report the milliseconds and ticks since the previous baseline.
 */
using GalsaNia.Core.WebServices;
using System;
using System.Text;
using System.Diagnostics;

namespace GalsaNia.Core.Utils
{
	public class LogEventArgs : EventArgs
	{
        public string message;
        public LogLevel level;

        public LogEventArgs( string message, LogLevel level )
        {
            this.message = message;
            this.level = level;
        }
	}

    public static class Logger
    {
        public static event EventHandler<LogEventArgs> LoggingMessage
        {
            add { LoggingMessageInvoker += value; }

            remove { LoggingMessageInvoker -= value; }
        }
        
        /// <summary>
        /// The sender is passed as null because the logger has no instance.
        /// </summary>
        public static void Log( string message, LogLevel level = LogLevel.Log )
        {
            if( LoggingMessageInvoker != null )
                LoggingMessageInvoker( null, new LogEventArgs( message, level ) );
        }

        /// <summary>
        /// The message comes first, then one line for each data entry, using its ToString.
        /// </summary>
        public static void Log( WebError error )
        {
            var errText = new StringBuilder();
            errText.AppendLine( error.message );
            if( error.data != null )
            {
                foreach( var errDetail in error.data )
                    errText.AppendLine( errDetail.ToString() );
            }

            Log( errText.ToString(), LogLevel.Error );
        }
        
        /// <summary>
        /// The stopwatch starts when Logger is first used, so all timings count from that moment.
        /// </summary>
        static Logger()
        {
            Logger._stopwatch = new Stopwatch();
            Logger._stopwatch.Start();
        }
       
        public static Stopwatch _stopwatch ;
        private static long _lastTimelog;
        /// <summary>
        /// Only the millisecond baseline moves to now; only TimeLog updates the tick baseline.
        /// </summary>
        public static void ResetTime()
        {
            _lastTimelog = Logger._stopwatch.ElapsedMilliseconds;
        }

        public static void TimeLog( string tag )
        {
            // With a baseline of 100 ms and 250 ms elapsed, this logs "took 150ms", and then both
            // baselines move to the current readings.
            Logger.Log( string.Format( "[time:m]{0} took {1}ms ; {2} Ticks", tag, Logger._stopwatch.ElapsedMilliseconds - _lastTimelog, Logger._stopwatch.ElapsedTicks - _lastTicks ) );
            _lastTimelog = Logger._stopwatch.ElapsedMilliseconds;
            _lastTicks = Logger._stopwatch.ElapsedTicks;
        }

        private static EventHandler<LogEventArgs> LoggingMessageInvoker ;
        private static long _lastTicks;
    }
}
