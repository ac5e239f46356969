/*
 * Mutable record describing one resource, its loading flags, its state and the
 * IResourceTypeHandler that processes its data; no field is validated here.
 */
namespace GalsaNia.Core.Resources 
{
    public class ResourceDefinition
    {
        public string @base;
        public string name;
        public string loader;
        public string location;
        public string type;
        public bool preload;
        public IResourceTypeHandler typeHandler;
        public bool isAssetBundle;
        public ResourceState state;
        public bool lowMem;
    }
}
