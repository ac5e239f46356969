using System;

namespace GalsaNia.Core.Util
{
    public static class EnumConverter<T> where T : struct
    {
        /// <summary>
        /// The value of T with the name; an unknown name throws ArgumentException.
        /// </summary>
        public static T Convert(string value, bool ignoreCase)
        {
            return (T)Enum.Parse(typeof(T), value, ignoreCase);
        }
    }
}
