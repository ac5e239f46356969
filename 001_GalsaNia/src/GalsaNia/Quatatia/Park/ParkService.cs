/*
 * Holds the getPark call on the "park" remote service, which returns a VOPark; ParkManager invokes
 * it while initializing.
 */
using GalsaNia.Core.WebServices;
using GalsaNia.Quatatia.ValueObjects;
using GalsaNia.Quatatia.WebServices;

namespace GalsaNia.Quatatia.Park
{
    /// <summary>
    /// Client for the "park" remote service.
    /// </summary>
    public class ParkService : BaseService
    {
        /// <summary>
        /// A public field, built once in the constructor.
        /// </summary>
        public UpJsonCall<VOPark> getPark;

        public ParkService(IRemoteServices remoting) : base(remoting, "park")
        {
            getPark = new UpJsonCall<VOPark>(this, "getPark");
        }
    }
}
