/*
 * Exposes the one remote call that returns every equipment template, bound to the "equipment"
 * service name. EquipmentManager invokes it with success and error callbacks.
 */
using System.Collections.Generic;
using GalsaNia.Core.WebServices;
using GalsaNia.Quatatia.WebServices;

namespace GalsaNia.Quatatia.Modules.Items.Equipment
{
    /// <summary>
    /// Client for the "equipment" remote service.
    /// </summary>
    public class EquipmentService : BaseService
    {
        /// <summary>
        /// The reply is read as a list of VOEquipmentTemplate.
        /// </summary>
        public UpJsonCall<List<VOEquipmentTemplate>> getEquipmentTemplates;

        public EquipmentService(IRemoteServices remoting) : base(remoting, "equipment")
        {
            getEquipmentTemplates = new UpJsonCall<List<VOEquipmentTemplate>>(this, "getEquipmentTemplates");
        }
    }
}
