using Newtonsoft.Json;

namespace GalsaNia.Core.WebServices
{
    /// <summary>
    /// The converter that RemoteServices hands to messages and calls: Newtonsoft.Json with its
    /// default settings.
    /// </summary>
    public class NewtonsoftJsonConverter : IJsonConverter
    {
        public string SerializeObject( object value )
        {
            return JsonConvert.SerializeObject( value );
        }

        public T DeserializeObject<T>( string json )
        {
            return JsonConvert.DeserializeObject<T>( json );
        }

        /// <summary>
        /// Overwrites the members of target that the JSON names and leaves the others as they are.
        /// </summary>
        public void PopulateObject( object target, string json )
        {
            JsonConvert.PopulateObject( json, target );
        }
    }
}
