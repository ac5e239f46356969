using System;
using System.Collections;
using System.Text;

namespace GalsaNia.Core.Resources
{

    /// <summary>
    /// Turns manifest text into a graph serializer named "manifest" and hands it to a
    /// LoaderCollection that dispatches its elements by name. Loaders for each element are
    /// registered through AddLoader before loading. As a resource type handler, Handle accepts the
    /// manifest as raw bytes or a string, normalises it to text and runs LoadManifest.
    /// </summary>
    public class ManifestLoader : IManifestLoader, IResourceTypeHandler
    {
        public readonly IGraphSerializerFactory GraphSerializerFactory;
        public readonly LoaderCollection ManifestLoaders;

        public ManifestLoader(IGraphSerializerFactory factory)
        {
            GraphSerializerFactory = factory;
            ManifestLoaders = new LoaderCollection();
        }

        public void LoadManifest(string data)
        {
            ManifestLoaders.Load(GraphSerializerFactory.CreateSerializer("manifest", data));
        }

        public void AddLoader(string elementName, IGraphLoader loader)
        {
            ManifestLoaders.AddLoader(elementName, loader);
        }

        /// <summary>
        /// Because this is an iterator, none of the body runs until the caller first calls
        /// MoveNext. The wrong-type ArgumentException, including for null data, therefore surfaces
        /// at that point, and the single yielded null follows the completed load.
        /// </summary>
        public IEnumerator Handle( ResourceDefinition def, object data )
        {
            byte[] bytes = data as byte[];
            string str = data as string;

            string xml;

            if( bytes != null ){
                // Bytes are decoded as UTF-8, and a leading byte-order mark is dropped.
                UTF8Encoding enc = new UTF8Encoding(); 

                xml = enc.GetString(bytes).TrimStart('\uFEFF');
            }else if( str != null ){
                xml = str;
            }else
                throw new ArgumentException( "wrong type of data", "data" );

            LoadManifest(xml);

            yield return null;
        }
    }
}
