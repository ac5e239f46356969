/*
 * Serializable config types for an animation asset. An AutoAnimationConfig ScriptableObject lists
 * activities, which are named lists of state names, and states. Each state lists animation configs
 * with a target state, a group and string key/value properties. Code reads those properties
 * through a typed, cached lookup.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using UnityEngine;

namespace GalsaNia.Animations.Config
{
    [Serializable]
    public class AutoAnimationActivityConfig
    {
        public string Name;
        public List<string> States;
    }

    [Serializable]
    public class AutoAnimationAnimConfig
    {
        public string Name;
        public string TargetSate;
        public string Group;
        public AutoAnimationPropertyCollection Properties;
    }

    public class AutoAnimationConfig : ScriptableObject {
        public List<AutoAnimationActivityConfig> Activities;
        public List<AutoAnimationStateConfig> States;
    }

    [Serializable]
    public class AutoAnimationProperty
    {
        public string Key;
        public string Value;
    }

    [Serializable]
    public class AutoAnimationPropertyCollection
    {
        public List<AutoAnimationProperty> Properties;

        /// <summary>
        /// Keyed by property key and filled only by GetProperty. Keys that are not found are never
        /// stored here.
        /// </summary>
        private Dictionary<string, IComparable> PropertyCache = new Dictionary<string, IComparable>();

        /// <summary>
        /// Values are parsed once with Convert.ChangeType in the invariant culture and cached by key,
        /// so a later edit to Properties is not seen for a key already read.
        /// </summary>
        public T GetProperty<T>(string key, T defaultValue = default(T)) where T : IComparable {
            IComparable property;
            // A miss leaves property null, so the list search below runs.
            PropertyCache.TryGetValue(key, out property);
            if (property != null)
                return (T)property;

            // If several entries share a key, the first one in the list wins.
            AutoAnimationProperty prop = Properties.Find(p => p != null && p.Key == key);
            if (prop != null) {
                // Parses with invariant rules, so "1.5" read as float gives 1.5 whatever the
                // machine's locale. A value that cannot convert, such as "abc" as float, makes
                // ChangeType throw.
                T val = (T)Convert.ChangeType(prop.Value, typeof(T), CultureInfo.InvariantCulture);
                PropertyCache.Add(key, val);
                return val;
            }

            // The default is not cached, so a missing key is searched again on every call.
            return defaultValue;
        }
    }

    [Serializable]
    public class AutoAnimationStateConfig
    {
        public string Name;
        public List<AutoAnimationAnimConfig> Animations;
    }
}
