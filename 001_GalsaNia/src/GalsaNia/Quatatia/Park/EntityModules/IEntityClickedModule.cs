using System;

namespace GalsaNia.Quatatia.Park.EntityModules
{
    public interface IEntityClickedModule
    {
        /// <summary>
        /// True when the click was handled.
        /// </summary>
        bool EntityClicked(bool ownPark);

        bool AvoidContextMenuWhenHandled { get; }

        Type ContextMenu { get; }
    }
}
