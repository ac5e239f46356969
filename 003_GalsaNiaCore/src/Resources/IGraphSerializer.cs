using System.Collections.Generic;

namespace GalsaNia.Core.Resources
{
    /// <summary>
    /// One node of a loaded data graph (an element of a manifest).
    /// </summary>
    public interface IGraphSerializer
    {
        string Name { get; }
        /// <summary>
        /// The child nodes with that name; "*" gives all of them.
        /// </summary>
        IEnumerable<IGraphSerializer> GetChildNodes(string name);
        IGraphSerializer GetChildNode(string name);
        string GetAttribute(string name);
    }
}
