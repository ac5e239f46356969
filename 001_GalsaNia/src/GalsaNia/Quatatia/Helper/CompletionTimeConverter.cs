using System;
using System.Globalization;
using Newtonsoft.Json;

namespace GalsaNia.Quatatia.Helper
{
    /// <summary>
    /// Reads a server time (seconds since the epoch, as a number or numeric string) into an
    /// EpochTime and writes it back as the number.
    /// </summary>
    public class CompletionTimeConverter : JsonConverter
    {
        public override bool CanConvert(Type objectType)
        {
            return objectType == typeof(EpochTime);
        }

        public override object ReadJson(JsonReader reader, Type objectType, object existingValue, JsonSerializer serializer)
        {
            return reader.TokenType == JsonToken.Null ? null : new EpochTime(Convert.ToInt64(reader.Value, CultureInfo.InvariantCulture));
        }

        public override void WriteJson(JsonWriter writer, object value, JsonSerializer serializer)
        {
            writer.WriteValue(((EpochTime)value).Seconds);
        }
    }
}
