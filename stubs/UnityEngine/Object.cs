// Stand-in for the Unity engine: Object (fake null, deferred Destroy, Instantiate) and ScriptableObject.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.Serialization;

namespace UnityEngine
{
    public class Object
    {
        internal string _name = "";
        internal bool _destroyed;

        public string name
        {
            get { return this is Component c && c._go != null ? c._go._name : _name; }
            set { if (this is Component c && c._go != null) c._go._name = value; else _name = value; }
        }

        /// <summary>Destroys the object at the end of the current frame; afterwards it compares equal to null.</summary>
        public static void Destroy(Object obj) => Engine.ScheduleDestroy(obj);

        public static T Instantiate<T>(T original) where T : Object => Instantiate(original, null, true);

        /// <summary>
        /// Deep-clones a GameObject hierarchy (or the one holding a component): serialized fields are copied
        /// and references into the hierarchy re-pointed to the clones; the clone then wakes (Awake, OnEnable).
        /// Other objects are copied field by field.
        /// </summary>
        public static T Instantiate<T>(T original, Transform parent, bool worldPositionStays) where T : Object
        {
            if (original == null) throw new ArgumentException("The Object you want to instantiate is null.");
            var src = original as GameObject ?? (original as Component)?.gameObject;
            if (src == null) return (T)original.CloneAsset();
            var map = new Dictionary<Object, Object>();
            var root = CloneTree(src, map);
            root._name = src._name + "(Clone)";
            foreach (var pair in map)
                if (pair.Key is Component) CopyFields(pair.Key, pair.Value, map);
            root.transform.SetParent(parent, false);
            if (parent == null || worldPositionStays)
            {
                root.transform.position = src.transform.position;
                root.transform.rotation = src.transform.rotation;
            }
            if (parent == null || parent.gameObject._inScene) Engine.AddToScene(root);
            return (T)map[original];
        }

        static GameObject CloneTree(GameObject src, Dictionary<Object, Object> map)
        {
            var go = new GameObject(src._name, src.transform.GetType(), false) { _activeSelf = src._activeSelf };
            map[src] = go;
            map[src.transform] = go.transform;
            foreach (var c in src._components)
            {
                if (c is Transform) continue;
                var clone = (Component)Activator.CreateInstance(c.GetType(), true);
                clone._go = go;
                go._components.Add(clone);
                map[c] = clone;
            }
            foreach (var child in src.transform._children)
            {
                var t = CloneTree(child.gameObject, map).transform;
                t._parent = go.transform;
                go.transform._children.Add(t);
            }
            return go;
        }

        internal virtual Object CloneAsset()
        {
            var clone = (Object)Activator.CreateInstance(GetType(), true);
            CopyFields(this, clone, new Dictionary<Object, Object>());
            clone._name = _name + "(Clone)";
            return clone;
        }

        /// <summary>Copies the fields Unity serializes: public or [SerializeField], not [NonSerialized], readonly or delegates.</summary>
        internal static void CopyFields(object src, object dst, Dictionary<Object, Object> map)
        {
            for (var t = src.GetType(); t != null && t != typeof(Object) && t != typeof(object); t = t.BaseType)
                foreach (var f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (f.IsInitOnly || f.IsNotSerialized || !(f.IsPublic || f.IsDefined(typeof(SerializeField), false))) continue;
                    if (TryCopy(f.GetValue(src), map, out var value)) f.SetValue(dst, value);
                }
        }

        static bool TryCopy(object v, Dictionary<Object, Object> map, out object copy)
        {
            copy = v;
            if (v == null || v is string || v.GetType().IsValueType) return true;
            if (v is Object o) { copy = map.TryGetValue(o, out var m) ? m : o; return true; }
            var t = v.GetType();
            if (v is Array a)
            {
                var arr = Array.CreateInstance(t.GetElementType(), a.Length);
                for (var i = 0; i < a.Length; i++) if (TryCopy(a.GetValue(i), map, out var e)) arr.SetValue(e, i);
                copy = arr;
                return true;
            }
            if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>))
            {
                var list = (IList)Activator.CreateInstance(t);
                foreach (var item in (IList)v) list.Add(TryCopy(item, map, out var e) ? e : null);
                copy = list;
                return true;
            }
            if (v is Delegate || !t.IsSerializable || t.Namespace != null && t.Namespace.StartsWith("System")) return false;
            copy = t.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null) != null
                ? Activator.CreateInstance(t, true) : FormatterServices.GetUninitializedObject(t);
            CopyFields(v, copy, map);
            return true;
        }

        static bool IsNull(Object o) => ReferenceEquals(o, null) || o._destroyed;

        public static bool operator ==(Object a, Object b)
        {
            bool an = IsNull(a), bn = IsNull(b);
            return an || bn ? an && bn : ReferenceEquals(a, b);
        }

        public static bool operator !=(Object a, Object b) => !(a == b);
        public override bool Equals(object other) => other is Object o ? this == o : other == null && _destroyed;
        public override int GetHashCode() => base.GetHashCode();
        public override string ToString() => name + " (" + GetType().FullName + ")";
    }

    /// <summary>A data asset; create it with CreateInstance or new and fill its fields.</summary>
    public class ScriptableObject : Object
    {
        /// <summary>
        /// This stub only runs the constructor, unlike Unity, whose CreateInstance also calls Awake
        /// and OnEnable on the new instance.
        /// </summary>
        public static T CreateInstance<T>() where T : ScriptableObject => (T)Activator.CreateInstance(typeof(T), true);
    }
}
