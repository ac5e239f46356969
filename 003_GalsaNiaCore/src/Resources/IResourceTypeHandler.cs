using System.Collections;

namespace GalsaNia.Core.Resources
{
    public interface IResourceTypeHandler
    {
        /// <summary>
        /// A coroutine that consumes the loaded data of def.
        /// </summary>
        IEnumerator Handle(ResourceDefinition def, object data);
    }
}
