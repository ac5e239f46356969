/*
 * Parses the whole text as one XML document and wraps its root element; name is unused, and
 * malformed XML throws XmlException.
 */
using System.Xml;

namespace GalsaNia.Core.Resources
{
    public class XmlGraphSerializerFactory : IGraphSerializerFactory
    {
        public IGraphSerializer CreateSerializer(string name, string data)
        {
            var document = new XmlDocument();
            document.LoadXml(data);
            return new XmlGraphSerializer(document.DocumentElement);
        }
    }
}
