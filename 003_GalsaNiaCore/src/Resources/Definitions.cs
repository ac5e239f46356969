/*
 * Keyed lookup table of definitions that only subclasses can fill, through AddDefinition, while
 * anyone can query it.
 */
using System.Collections.Generic;

namespace GalsaNia.Core.Resources
{
    public class Definitions< TKey, TValue> 
    {
        private readonly Dictionary<TKey, TValue> _defs = new Dictionary<TKey, TValue>();

        public Definitions()
        {
        }

        protected void AddDefinition(TKey key, TValue def)
        {
            // The indexer overwrites, so adding a duplicate key silently replaces the earlier
            // definition.
            _defs[key] = def;
        }

        public bool Contains(TKey key)
        {
            return _defs.ContainsKey(key);
        }

        public IEnumerable<TKey> GetKeys()
        {
            // Returns the dictionary's live key view, so later additions show up in it.
            return _defs.Keys;
        }

        public TValue GetEntry(TKey key)
        {
            // A missing key throws a plain Exception naming the key, rather than returning a
            // default.
            if (!_defs.ContainsKey(key)) throw new System.Exception("Key " + key + " not found");

            return _defs[key];
        }

        public IEnumerable<TValue> GetEntries() 
        {
            return _defs.Values;
        }
        
    }
}
