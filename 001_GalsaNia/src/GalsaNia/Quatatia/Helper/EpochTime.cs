using System;
using Newtonsoft.Json;

namespace GalsaNia.Quatatia.Helper
{
    /// <summary>
    /// An instant on the server's clock, in whole seconds since 1970-01-01 UTC (JSON: that number).
    /// </summary>
    [JsonConverter(typeof(CompletionTimeConverter))]
    public class EpochTime
    {
        private static readonly DateTime Epoch = new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc);

        public EpochTime(long seconds)
        {
            Seconds = seconds;
        }

        public long Seconds { get; private set; }

        /// <summary>
        /// The instant the given number of seconds from now.
        /// </summary>
        public static EpochTime FromDelta(int seconds)
        {
            return new EpochTime(NowSeconds + seconds);
        }

        /// <summary>
        /// Seconds until this instant; 0 or less once it has passed.
        /// </summary>
        public float GetRemainingSeconds()
        {
            return Seconds - NowSeconds;
        }

        private static long NowSeconds
        {
            get { return (long)(DateTime.UtcNow - Epoch).TotalSeconds; }
        }
    }
}
