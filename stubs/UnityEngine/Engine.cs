// Stand-in for the Unity engine: the frame loop, Time and Debug.
// Entry point for a player: UnityEngine.Engine.RunFrame(float deltaTime) runs one frame:
//   advance Time, Start (once) then Update on every enabled MonoBehaviour of active objects, resume
//   coroutines, advance Animators and particle systems, rebuild UI layout and graphics, then carry
//   out the Destroy calls of the frame (OnDisable/OnDestroy).
// Debug output: Debug.Log/LogWarning/LogError/LogException raise Application.logMessageReceived;
//   while nothing is subscribed they are written to Console.Out.
// The engine state is global and single-threaded, as in Unity.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    public static class Engine
    {
        internal static readonly List<GameObject> Objects = new List<GameObject>();
        static readonly List<Object> _pendingDestroy = new List<Object>();
        static readonly Dictionary<(Type, string), MethodInfo> _messages = new Dictionary<(Type, string), MethodInfo>();
        internal static int Frame;

        public static void RunFrame(float deltaTime)
        {
            Time.Advance(deltaTime);
            Frame++;
            var objects = Objects.ToArray();
            foreach (var b in Behaviours(objects))
                if (!b._started) { b._started = true; Send(b, "Start"); }
            // Only Start and Update are sent each frame; LateUpdate and FixedUpdate are never
            // called here, unlike Unity, which calls LateUpdate after every Update and FixedUpdate
            // on its fixed timestep.
            foreach (var b in Behaviours(objects))
                if (b._started) Send(b, "Update");
            foreach (var b in Behaviours(objects, false)) b.StepCoroutines();
            foreach (var go in objects)
                if (go.Alive && go.activeInHierarchy)
                    foreach (var c in go._components.ToArray())
                        if (!c._destroyed && (!(c is Behaviour b) || b.enabled))
                            try { c.Tick(Time.deltaTime); }
                            catch (Exception e) { Debug.LogException(e); }
            FlushDestroy();
        }

        static IEnumerable<MonoBehaviour> Behaviours(GameObject[] objects, bool enabledOnly = true)
        {
            foreach (var go in objects)
                foreach (var c in go._components.ToArray())
                    if (c is MonoBehaviour b && !b._destroyed && go.Alive && go.activeInHierarchy && (!enabledOnly || b.enabled)) yield return b;
        }

        /// <summary>Calls a parameterless message method (any visibility, most-derived first) on a MonoBehaviour.</summary>
        internal static void Send(Component c, string message)
        {
            if (!(c is MonoBehaviour mb)) return;
            var type = c.GetType();
            MethodInfo m;
            lock (_messages)
                if (!_messages.TryGetValue((type, message), out m))
                {
                    for (var t = type; m == null && t != typeof(MonoBehaviour); t = t.BaseType)
                        m = t.GetMethod(message, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly, null, Type.EmptyTypes, null);
                    _messages[(type, message)] = m;
                }
            if (m == null) return;
            try
            {
                if (m.Invoke(c, null) is IEnumerator routine) mb.StartCoroutine(routine);
            }
            catch (TargetInvocationException e) { Debug.LogException(e.InnerException); }
        }

        internal static void Awaken(Component c)
        {
            if (!c._awoken)
            {
                c._awoken = true;
                Send(c, "Awake");
            }
            c.OnActivated();
            if (!(c is Behaviour b) || b.enabled) Send(c, "OnEnable");
        }

        internal static void Disable(Component c)
        {
            if (!(c is Behaviour b) || b.enabled) Send(c, "OnDisable");
            (c as MonoBehaviour)?._coroutines.Clear();
        }

        internal static void ScheduleDestroy(Object obj)
        {
            if (!ReferenceEquals(obj, null) && !obj._destroyed && !_pendingDestroy.Contains(obj)) _pendingDestroy.Add(obj);
        }

        static void FlushDestroy()
        {
            while (_pendingDestroy.Count > 0)
            {
                var obj = _pendingDestroy[0];
                _pendingDestroy.RemoveAt(0);
                if (obj is GameObject go) DestroyNow(go);
                else if (obj is Transform) Debug.LogError("Destroying the Transform component is not permitted; destroy the GameObject instead.");
                else if (obj is Component c) DestroyNow(c, c.gameObject.activeInHierarchy);
                else obj._destroyed = true;
            }
        }

        static void DestroyNow(GameObject go)
        {
            if (go._destroyed) return;
            foreach (var child in go.transform._children.ToArray()) DestroyNow(child.gameObject);
            var active = go.activeInHierarchy;
            go.transform._parent?._children.Remove(go.transform);
            go.transform._parent = null;
            foreach (var c in go._components.ToArray()) DestroyNow(c, active, false);
            go._destroyed = true;
            Objects.Remove(go);
        }

        static void DestroyNow(Component c, bool active, bool detach = true)
        {
            if (c._destroyed) return;
            if (active && c.gameObject._inScene) Disable(c);
            if (c._awoken) Send(c, "OnDestroy");
            if (detach) c.gameObject._components.Remove(c);
            c._destroyed = true;
        }

        /// <summary>Enters a detached hierarchy into the scene, waking the components of its active objects.</summary>
        internal static void AddToScene(GameObject root)
        {
            var all = new List<GameObject>();
            Collect(root, all);
            foreach (var go in all) { go._inScene = true; Objects.Add(go); }
            foreach (var go in all)
                if (go.activeInHierarchy)
                    foreach (var c in go._components.ToArray()) Awaken(c);
        }

        internal static void Collect(GameObject go, List<GameObject> into)
        {
            into.Add(go);
            foreach (var child in go.transform._children) Collect(child.gameObject, into);
        }
    }

    public static class Time
    {
        public static float deltaTime { get; private set; }
        public static float unscaledDeltaTime { get; private set; }
        public static float time { get; private set; }
        /// <summary>
        /// This is the sum of the dt values passed to RunFrame, not a clock reading, unlike Unity,
        /// where it is real wall-clock time since startup.
        /// </summary>
        public static float realtimeSinceStartup { get; private set; }
        public static float timeScale { get; set; } = 1f;

        internal static void Advance(float dt)
        {
            unscaledDeltaTime = dt;
            deltaTime = dt * timeScale;
            time += deltaTime;
            realtimeSinceStartup += dt;
        }
    }

    public enum LogType { Error, Assert, Warning, Log, Exception }

    public static class Debug
    {
        public static void Log(object message) => Write(message, null, LogType.Log);
        public static void LogWarning(object message) => Write(message, null, LogType.Warning);
        public static void LogError(object message) => Write(message, null, LogType.Error);
        public static void LogException(Exception exception) => Write(exception.GetType().Name + ": " + exception.Message, exception.StackTrace, LogType.Exception);

        static void Write(object message, string stackTrace, LogType type)
        {
            var text = message == null ? "Null" : message.ToString();
            // Console output happens only when RaiseLog reports that no handler took the message,
            // unlike Unity, which writes every message to its log whether or not
            // logMessageReceived has subscribers.
            if (!Application.RaiseLog(text, stackTrace ?? "", type))
                Console.WriteLine(type == LogType.Log ? text : type + ": " + text);
        }
    }
}
