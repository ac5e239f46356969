/*
 * Binds the remote service named "settings"; getSettings calls the method of that name and reads
 * the answer into a VOSettings.
 */
using GalsaNia.Core.WebServices;
using GalsaNia.Quatatia.WebServices;

namespace GalsaNia.Quatatia.Modules.Settings
{
    /// <summary>
    /// Client for the "settings" remote service.
    /// </summary>
    public class SettingsService : BaseService
    {
        public UpJsonCall<VOSettings> getSettings;

        public SettingsService(IRemoteServices remoting) : base(remoting, "settings")
        {
            getSettings = new UpJsonCall<VOSettings>(this, "getSettings");
        }
    }
}
