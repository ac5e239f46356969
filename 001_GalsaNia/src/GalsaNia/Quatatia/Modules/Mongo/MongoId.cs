/*
 * Wraps a server id string with value semantics: equality, hashing and ToString all use the text.
 * A JSON converter reads ids given as strings or numbers and writes them back as strings. Explicit
 * conversions go between string, int and MongoId, and the string conversions pass null through.
 */
using System;
using Newtonsoft.Json;

namespace GalsaNia.Quatatia.Modules.Mongo
{
    /// <summary>
    /// A server object id; compared by its text and written to JSON as the plain id string.
    /// </summary>
    [JsonConverter(typeof(MongoId.Converter))]
    public class MongoId
    {
        public MongoId(string value)
        {
            Value = value;
        }

        public string Value { get; private set; }

        public static explicit operator MongoId(string value)
        {
            // A null string gives a null id rather than an id that holds null.
            return value == null ? null : new MongoId(value);
        }

        public static explicit operator MongoId(int value)
        {
            return new MongoId(value.ToString());
        }

        public static explicit operator string(MongoId id)
        {
            // Uses ReferenceEquals for the null check because == is overloaded here and would call
            // back into this conversion.
            return ReferenceEquals(id, null) ? null : id.Value;
        }

        public static bool operator ==(MongoId a, MongoId b)
        {
            // Compares the texts, so two null ids are equal, and a null id equals an id whose
            // Value is null.
            return (string)a == (string)b;
        }

        public static bool operator !=(MongoId a, MongoId b)
        {
            return !(a == b);
        }

        /// <summary>
        /// Lets an id be compared with a literal string without building a second id.
        /// </summary>
        public static bool operator ==(MongoId a, string b)
        {
            return (string)a == b;
        }

        public static bool operator !=(MongoId a, string b)
        {
            return !(a == b);
        }

        public override bool Equals(object obj)
        {
            var other = obj as MongoId;
            // Also accepts a plain string with the same text, matching the string overload of ==.
            // GetHashCode uses the same text, so equal ids work as the same dictionary key.
            return !ReferenceEquals(other, null) ? Value == other.Value : obj is string && Value == (string)obj;
        }

        public override int GetHashCode()
        {
            return Value == null ? 0 : Value.GetHashCode();
        }

        public override string ToString()
        {
            return Value;
        }

        /// <summary>
        /// Reads a string or number id; writes the id string.
        /// </summary>
        public class Converter : JsonConverter
        {
            public override bool CanConvert(Type objectType)
            {
                return objectType == typeof(MongoId);
            }

            public override object ReadJson(JsonReader reader, Type objectType, object existingValue, JsonSerializer serializer)
            {
                // Numbers are turned into text with the invariant culture, so 42 becomes "42". A
                // JSON null gives a null id.
                return reader.TokenType == JsonToken.Null ? null : new MongoId(Convert.ToString(reader.Value, System.Globalization.CultureInfo.InvariantCulture));
            }

            public override void WriteJson(JsonWriter writer, object value, JsonSerializer serializer)
            {
                writer.WriteValue(((MongoId)value).Value);
            }
        }
    }
}
