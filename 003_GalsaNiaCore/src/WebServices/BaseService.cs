/*
 * Ties a service name to the remote services its calls go through. BuildUrl joins the endpoint and
 * a method path by plain concatenation, so any separator must be in one of the two strings.
 */
namespace GalsaNia.Core.WebServices
{
    public class BaseService
    {
        public BaseService( IRemoteServices remoting, string name )
        {
            Name = name;
            RemoteServices = remoting;
        }

        public IRemoteServices RemoteServices { get; private set; }
        public string Name { get; private set; }

        public string BuildUrl( string methodUrl )
        {
            return this.RemoteServices.Endpoint + methodUrl;
        }
    }
}
