// Stand-in for the Unity engine: GameObject, Component, Behaviour, MonoBehaviour and coroutines.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    public sealed class GameObject : Object
    {
        internal readonly List<Component> _components = new List<Component>();
        internal bool _activeSelf = true;
        internal bool _inScene;

        public GameObject() : this("New Game Object") { }

        /// <summary>Creates an active object at the scene root; a RectTransform among the types replaces its Transform.</summary>
        public GameObject(string name, params Type[] components) : this(name, Array.IndexOf(components, typeof(RectTransform)) >= 0 ? typeof(RectTransform) : typeof(Transform), false)
        {
            Engine.AddToScene(this);
            foreach (var t in components)
                if (!typeof(Transform).IsAssignableFrom(t)) AddComponent(t);
        }

        internal GameObject(string name, Type transformType, bool inScene)
        {
            _name = name;
            _inScene = inScene;
            _components.Add((Component)Activator.CreateInstance(transformType, true));
            _components[0]._go = this;
        }

        internal bool Alive => !_destroyed;
        public Transform transform => (Transform)_components[0];
        public GameObject gameObject => this;
        public bool activeSelf => _activeSelf;
        public bool activeInHierarchy => _activeSelf && (transform._parent == null || transform._parent.gameObject.activeInHierarchy);

        /// <summary>Sets activeSelf; objects whose activeInHierarchy changes get Awake/OnEnable or OnDisable.</summary>
        public void SetActive(bool value)
        {
            if (_activeSelf == value) return;
            ChangeActivity(this, () => _activeSelf = value);
        }

        internal static void ChangeActivity(GameObject root, Action change)
        {
            var all = new List<GameObject>();
            Engine.Collect(root, all);
            var before = all.ConvertAll(g => g.activeInHierarchy);
            change();
            for (var i = 0; i < all.Count; i++)
            {
                var go = all[i];
                if (!go._inScene || go.activeInHierarchy == before[i]) continue;
                foreach (var c in go._components.ToArray())
                    if (go.activeInHierarchy) Engine.Awaken(c); else Engine.Disable(c);
            }
        }

        /// <summary>The first active object in the scene with the name; "a/b" names b below a.</summary>
        public static GameObject Find(string name)
        {
            var path = name.Split('/');
            foreach (var go in Engine.Objects)
            {
                var t = go.transform;
                var i = path.Length - 1;
                for (; i >= 0 && t != null && t.gameObject._name == path[i]; i--) t = t._parent;
                if (i < 0 && go.Alive && go.activeInHierarchy) return go;
            }
            return null;
        }

        public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));

        /// <summary>Adds the component (and the ones it requires); it wakes at once when the object is active.</summary>
        public Component AddComponent(Type type)
        {
            foreach (RequireComponent r in type.GetCustomAttributes(typeof(RequireComponent), true))
                if (GetComponent(r.m_Type0) == null) AddComponent(r.m_Type0);
            var c = (Component)Activator.CreateInstance(type, true);
            c._go = this;
            _components.Add(c);
            if (_inScene && activeInHierarchy) Engine.Awaken(c);
            return c;
        }

        public T GetComponent<T>() => (T)(object)GetComponent(typeof(T));

        internal Component GetComponent(Type type) => _components.Find(c => !c._destroyed && type.IsInstanceOfType(c));

        public T GetComponentInChildren<T>(bool includeInactive = false)
        {
            var all = GetComponentsInChildren<T>(includeInactive);
            return all.Length > 0 ? all[0] : default(T);
        }

        /// <summary>Components of type T on this object and its descendants, depth-first; inactive objects only when asked.</summary>
        public T[] GetComponentsInChildren<T>(bool includeInactive = false)
        {
            var found = new List<T>();
            Collect(this, found, includeInactive);
            return found.ToArray();
        }

        static void Collect<T>(GameObject go, List<T> found, bool includeInactive)
        {
            if (!includeInactive && !go.activeInHierarchy) return;
            foreach (var c in go._components)
                if (!c._destroyed && c is T t) found.Add(t);
            foreach (var child in go.transform._children) Collect(child.gameObject, found, includeInactive);
        }
    }

    public class Component : Object
    {
        internal GameObject _go;
        internal bool _awoken, _started;

        public GameObject gameObject => _go;
        public Transform transform => _go.transform;
        public T GetComponent<T>() => _go.GetComponent<T>();
        public T GetComponentInChildren<T>(bool includeInactive = false) => _go.GetComponentInChildren<T>(includeInactive);
        public T[] GetComponentsInChildren<T>(bool includeInactive = false) => _go.GetComponentsInChildren<T>(includeInactive);

        /// <summary>Called on every activation (the first one included), before OnEnable.</summary>
        internal virtual void OnActivated() { }
        internal virtual void Tick(float deltaTime) { }
    }

    public class Behaviour : Component
    {
        [SerializeField] bool m_Enabled = true;

        /// <summary>Disabled behaviours get no Start/Update; the change sends OnEnable/OnDisable on an active object.</summary>
        public bool enabled
        {
            get { return m_Enabled; }
            set
            {
                if (m_Enabled == value) return;
                m_Enabled = value;
                if (!_go._inScene || !_go.activeInHierarchy) return;
                if (value) Engine.Awaken(this);
                else Engine.Send(this, "OnDisable");
            }
        }

    }

    public class MonoBehaviour : Behaviour
    {
        internal readonly List<Coroutine> _coroutines = new List<Coroutine>();

        /// <summary>Runs the routine to its first yield now, then resumes it each frame after Update as its yields ask.</summary>
        public Coroutine StartCoroutine(IEnumerator routine)
        {
            if (!_go.activeInHierarchy)
            {
                Debug.LogError("Coroutine couldn't be started because the game object '" + name + "' is inactive!");
                return null;
            }
            var co = new Coroutine { Routine = routine, Frame = Engine.Frame };
            if (Step(co)) _coroutines.Add(co);
            return co;
        }

        /// <summary>Starts the parameterless IEnumerator method of that name (any visibility).</summary>
        public Coroutine StartCoroutine(string methodName)
        {
            for (var t = GetType(); t != null; t = t.BaseType)
            {
                var m = t.GetMethod(methodName, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly, null, Type.EmptyTypes, null);
                if (m != null) return StartCoroutine((IEnumerator)m.Invoke(this, null));
            }
            Debug.LogError("Coroutine '" + methodName + "' couldn't be started!");
            return null;
        }

        internal void StepCoroutines()
        {
            foreach (var co in _coroutines.ToArray())
            {
                if (co.Frame == Engine.Frame || Time.time < co.ResumeAt || !_coroutines.Contains(co)) continue;
                co.Frame = Engine.Frame;
                if (!Step(co)) _coroutines.Remove(co);
            }
        }

        static bool Step(Coroutine co)
        {
            try
            {
                if (!co.Routine.MoveNext()) return false;
            }
            catch (Exception e)
            {
                Debug.LogException(e);
                return false;
            }
            // Only WaitForSeconds sets a delay here. Any other yielded value, a Coroutine
            // included, resumes the routine on the next frame, unlike Unity, which waits for a
            // yielded Coroutine to finish.
            co.ResumeAt = co.Routine.Current is WaitForSeconds w ? Time.time + w.m_Seconds : 0f;
            return true;
        }
    }

    public class YieldInstruction { }

    public sealed class Coroutine : YieldInstruction
    {
        internal IEnumerator Routine;
        internal int Frame;
        internal float ResumeAt;
    }

    /// <summary>Resumes the coroutine once this much scaled time has passed.</summary>
    public sealed class WaitForSeconds : YieldInstruction
    {
        internal readonly float m_Seconds;
        public WaitForSeconds(float seconds) { m_Seconds = seconds; }
    }
}
