using GalsaNia.Core.Application;
using GalsaNia.Core.WebServices;
using GalsaNia.Core.WebServices.JsonRPC;
using Xunit;

namespace GalsaNia.Tests.WebServices
{
    public class ConfigAndConverterTests
    {
        [Fact]
        public void XmlConfigReadsPathKeysAsAttributesBelowTheRootAndMissingKeysAsNull()
        {
            var config = new XmlConfig( "<config maxRetries='2'><remote endpoint='http://127.0.0.1:1/' credentials=''/></config>" );

            Assert.Equal( "http://127.0.0.1:1/", config.GetValue( "remote/endpoint" ) );
            Assert.Equal( "", config.GetValue( "remote/credentials" ) );
            Assert.Equal( "2", config.GetValue( "maxRetries" ) );
            Assert.Null( config.GetValue( "timeout" ) );
            Assert.Null( config.GetValue( "other/endpoint" ) );
        }

        [Fact]
        public void ConverterPopulatesAnExistingObjectAndReadsAnIntegerIdAsString()
        {
            var converter = new NewtonsoftJsonConverter();
            var target = new WebError { message = "kept", code = 1 };
            converter.PopulateObject( target, "{ \"code\": 5 }" );

            Assert.Equal( 5, target.code );
            Assert.Equal( "kept", target.message );

            var response = converter.DeserializeObject<JsonRpcResponse<int[]>>( "{ \"result\": [ 4 ], \"id\": 9 }" );
            Assert.Equal( "9", response.id );
            Assert.Equal( new[] { 4 }, response.result );
            Assert.Null( response.error );
        }
    }
}
