using System.IO;
using GalsaNia.Core.Resources;

namespace GalsaNia.Core.Application
{
    /// <summary>
    /// Settings read from XML by path keys relative to the root element: every segment but the
    /// last names a child element, the last names an attribute. So "remote/endpoint" reads
    /// &lt;config&gt;&lt;remote endpoint="..."/&gt;&lt;/config&gt; and "maxRetries" reads an attribute of
    /// the root. A missing element or attribute reads as null.
    /// </summary>
    public class XmlConfig : IConfig
    {
        private readonly IGraphSerializer _root;

        public XmlConfig( string xml )
        {
            _root = new XmlGraphSerializerFactory().CreateSerializer( "config", xml );
        }

        public static XmlConfig Load( string path )
        {
            return new XmlConfig( File.ReadAllText( path ) );
        }

        public string GetValue( string key )
        {
            var segments = key.Split( '/' );
            var node = _root;
            for( int i = 0; i < segments.Length - 1 && node != null; i++ )
                node = node.GetChildNode( segments[ i ] );

            return node == null ? null : node.GetAttribute( segments[ segments.Length - 1 ] );
        }
    }
}
