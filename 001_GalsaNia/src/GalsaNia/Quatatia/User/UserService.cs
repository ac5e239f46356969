/*
 * Holds the getUser call on the "user" remote service, which returns a VOUser; UserManager calls
 * it while initializing.
 */
using GalsaNia.Core.WebServices;
using GalsaNia.Quatatia.WebServices;

namespace GalsaNia.Quatatia.User
{
    /// <summary>
    /// Client for the "user" remote service.
    /// </summary>
    public class UserService : BaseService
    {
        /// <summary>
        /// Created once in the constructor and bound to the method name "getUser".
        /// </summary>
        public UpJsonCall<VOUser> getUser;

        public UserService(IRemoteServices remoting) : base(remoting, "user")
        {
            getUser = new UpJsonCall<VOUser>(this, "getUser");
        }
    }
}
