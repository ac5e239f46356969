/*
 * Loader that dispatches the child elements of a graph node to sub-loaders registered by element
 * name. Elements with no registered loader are skipped, and an element with a registered loader is
 * passed to that loader as its own node.
 */
using System.Collections.Generic;

namespace GalsaNia.Core.Resources
{
    public class LoaderCollection : IGraphLoader
    {
        private Dictionary<string, IGraphLoader> _loaders = new Dictionary<string, IGraphLoader>();

        public LoaderCollection()
        {
        }

        public void AddLoader(string elementName, IGraphLoader loader)
        {
            // Registering a name again replaces the earlier loader.
            _loaders[elementName] = loader;
        }
        public void RemoveLoader(string elementName)
        {
            // Removing an unregistered name is a no-op.
            if (_loaders.ContainsKey(elementName))
                _loaders.Remove(elementName);
        }

        public void Load(IGraphSerializer data)
        {
            // Children are requested with the pattern "*", and each is handled in the order they
            // are returned.
            foreach (IGraphSerializer element in data.GetChildNodes("*"))
            {
                string name = element.Name;

                if (_loaders.ContainsKey(name))
					_loaders[name].Load(element);
            }
        }
    }
}
