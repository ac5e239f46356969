using System;

namespace GalsaNia.Quatatia.Helper
{
    public static class DateUtils
    {
        /// <summary>
        /// A countdown in its two largest units, e.g. "2d 5h", "1h 20m"; under an hour "12m", or
        /// "12m 5s" with seconds. Without seconds the minutes are rounded up.
        /// </summary>
        public static string timeSpanString(float seconds, bool withSeconds)
        {
            var span = TimeSpan.FromSeconds(withSeconds ? Math.Ceiling(seconds) : Math.Ceiling(seconds / 60) * 60);
            if (span.Days > 0)
                return span.Days + "d " + span.Hours + "h";
            if (span.Hours > 0)
                return span.Hours + "h " + span.Minutes + "m";
            return withSeconds ? span.Minutes + "m " + span.Seconds + "s" : span.Minutes + "m";
        }
    }
}
