/*
 * Wraps an XmlElement as a graph node with its name, attributes and element children. Every lookup
 * builds new wrappers, and only element children count, so text and comment nodes are skipped.
 * GetChildNode returns the first match in document order, or null when none match.
 */
using System.Collections.Generic;
using System.Linq;
using System.Xml;

namespace GalsaNia.Core.Resources
{
    /// <summary>
    /// An XML element as a graph node; a missing attribute reads as null.
    /// </summary>
    public class XmlGraphSerializer : IGraphSerializer
    {
        private readonly XmlElement _element;

        public XmlGraphSerializer(XmlElement element)
        {
            _element = element;
        }

        public string Name
        {
            get { return _element.Name; }
        }

        public IEnumerable<IGraphSerializer> GetChildNodes(string name)
        {
            // ToList copies the matches, so later edits to the element leave a returned list as it
            // was; a null name matches nothing.
            return _element.ChildNodes.OfType<XmlElement>()
                .Where(e => name == "*" || e.Name == name)
                .Select(e => (IGraphSerializer)new XmlGraphSerializer(e)).ToList();
        }

        public IGraphSerializer GetChildNode(string name)
        {
            return GetChildNodes(name).FirstOrDefault();
        }

        public string GetAttribute(string name)
        {
            return _element.HasAttribute(name) ? _element.GetAttribute(name) : null;
        }
    }
}
