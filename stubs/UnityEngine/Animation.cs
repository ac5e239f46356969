// Stand-in for the Unity engine: AnimationCurve, AnimationClip and a Mecanim-like Animator.
// A controller's states are its clips, each state named after its clip, the first one the default.
// The Animator's current state advances normalizedTime by deltaTime / clip length each frame (past 1
// for clips that end). Play/CrossFade take effect at the next Animator.Update, which the frame loop
// calls; changing an override rebinds the Animator to the default state.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public struct Keyframe
    {
        public float time, value, inTangent, outTangent;
        public Keyframe(float time, float value) : this(time, value, 0, 0) { }
        public Keyframe(float time, float value, float inTangent, float outTangent)
        {
            this.time = time; this.value = value; this.inTangent = inTangent; this.outTangent = outTangent;
        }
    }

    [Serializable]
    public class AnimationCurve
    {
        [SerializeField] Keyframe[] m_Keys;

        public AnimationCurve(params Keyframe[] keys) { this.keys = keys; }
        public Keyframe[] keys { get { return (Keyframe[])m_Keys.Clone(); } set { m_Keys = (value ?? new Keyframe[0]).OrderBy(k => k.time).ToArray(); } }

        public static AnimationCurve Linear(float timeStart, float valueStart, float timeEnd, float valueEnd)
        {
            var slope = (valueEnd - valueStart) / (timeEnd - timeStart);
            return new AnimationCurve(new Keyframe(timeStart, valueStart, 0, slope), new Keyframe(timeEnd, valueEnd, slope, 0));
        }

        public static AnimationCurve EaseInOut(float timeStart, float valueStart, float timeEnd, float valueEnd) =>
            new AnimationCurve(new Keyframe(timeStart, valueStart), new Keyframe(timeEnd, valueEnd));

        /// <summary>Cubic Hermite between neighbouring keys (out- and in-tangents); clamped outside the keys.</summary>
        public float Evaluate(float time)
        {
            var k = m_Keys;
            if (k.Length == 0) return 0;
            if (time <= k[0].time) return k[0].value;
            if (time >= k[k.Length - 1].time) return k[k.Length - 1].value;
            var i = 0;
            while (time >= k[i + 1].time) i++;
            Keyframe a = k[i], b = k[i + 1];
            float dt = b.time - a.time, s = (time - a.time) / dt, s2 = s * s, s3 = s2 * s;
            return (2 * s3 - 3 * s2 + 1) * a.value + (s3 - 2 * s2 + s) * dt * a.outTangent
                 + (-2 * s3 + 3 * s2) * b.value + (s3 - s2) * dt * b.inTangent;
        }
    }

    public enum WrapMode { Default = 0, Once = 1, Loop = 2, PingPong = 4, ClampForever = 8 }

    public sealed class AnimationClip : Object
    {
        [SerializeField] float m_Length = 1f;
        [SerializeField] WrapMode m_WrapMode;

        /// <summary>Seconds; set by the host since there are no keys.</summary>
        public float length { get { return m_Length; } set { m_Length = value; } }
        public WrapMode wrapMode { get { return m_WrapMode; } set { m_WrapMode = value; } }
    }

    /// <summary>A controller whose states are the given clips, named after them; the first is the default state.</summary>
    public class RuntimeAnimatorController : Object
    {
        [SerializeField] AnimationClip[] m_Clips;
        internal int _version;

        RuntimeAnimatorController() : this(new AnimationClip[0]) { }
        public RuntimeAnimatorController(params AnimationClip[] states) { m_Clips = states ?? new AnimationClip[0]; }

        internal virtual string[] States => m_Clips.Where(c => c != null).Select(c => c.name).ToArray();
        internal virtual AnimationClip ClipOf(string state) => m_Clips.FirstOrDefault(c => c != null && c.name == state);
        internal virtual int Version => _version;
    }

    /// <summary>Wraps a controller; this[originalClipName] = clip swaps the clip its states play.</summary>
    public class AnimatorOverrideController : RuntimeAnimatorController
    {
        RuntimeAnimatorController _controller;
        readonly Dictionary<string, AnimationClip> _overrides = new Dictionary<string, AnimationClip>();

        public AnimatorOverrideController() : base(new AnimationClip[0]) { }

        public RuntimeAnimatorController runtimeAnimatorController
        {
            get { return _controller; }
            set { _controller = value; _version++; }
        }

        public AnimationClip this[string name]
        {
            get { return _overrides.TryGetValue(name, out var c) && c != null ? c : _controller?.ClipOf(name); }
            set { _overrides[name] = value; _version++; }
        }

        internal override string[] States => _controller?.States ?? new string[0];

        internal override AnimationClip ClipOf(string state)
        {
            var original = _controller?.ClipOf(state);
            return original != null && _overrides.TryGetValue(original.name, out var c) && c != null ? c : original;
        }

        internal override int Version => _version + (_controller?.Version ?? 0);
    }

    public struct AnimatorStateInfo
    {
        internal AnimatorStateInfo(string state, float length, float normalizedTime)
        {
            shortNameHash = Animator.StringToHash(state);
            fullPathHash = Animator.StringToHash("Base Layer." + state);
            this.length = length;
            this.normalizedTime = normalizedTime;
        }

        public int fullPathHash { get; }
        public int shortNameHash { get; }
        /// <summary>Seconds of the state's clip.</summary>
        public float length { get; }
        /// <summary>Time in units of the clip length: 1 at its end, beyond 1 afterwards.</summary>
        public float normalizedTime { get; }
        public bool IsName(string name) => Animator.StringToHash(name) == shortNameHash || Animator.StringToHash(name) == fullPathHash;
    }

    public class Animator : Behaviour
    {
        [SerializeField] RuntimeAnimatorController m_Controller;
        RuntimeAnimatorController _bound;
        int _boundVersion;
        string _state, _pendingState;
        float _time, _pendingTime;

        public RuntimeAnimatorController runtimeAnimatorController
        {
            get { return m_Controller; }
            set { m_Controller = value; Rebind(); }
        }

        public static int StringToHash(string name)
        {
            unchecked
            {
                var h = (int)2166136261;
                foreach (var ch in name ?? "") h = (h ^ ch) * 16777619;
                return h;
            }
        }

        public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layerIndex)
        {
            CheckBinding();
            return _state == null ? default(AnimatorStateInfo) : new AnimatorStateInfo(_state, Length(_state), _time);
        }

        /// <summary>Goes to the state at normalizedTime (negative infinity: keep the time if already there, else 0).</summary>
        public void Play(string stateName, int layer = -1, float normalizedTime = float.NegativeInfinity)
        {
            CheckBinding();
            if (m_Controller == null || !m_Controller.States.Contains(stateName))
            {
                Debug.LogWarning("Animator.Play: State could not be found: " + stateName);
                return;
            }
            _pendingState = stateName;
            _pendingTime = float.IsNegativeInfinity(normalizedTime) ? stateName == _state ? _time : 0f : normalizedTime;
        }

        public void Play(int stateNameHash, int layer = -1, float normalizedTime = float.NegativeInfinity) =>
            Play(m_Controller?.States.FirstOrDefault(s => StringToHash(s) == stateNameHash || StringToHash("Base Layer." + s) == stateNameHash) ?? "#" + stateNameHash, layer, normalizedTime);

        /// <summary>Goes to the state at normalizedTimeOffset; the blend itself is not modelled.</summary>
        public void CrossFade(int stateHashName, float normalizedTransitionDuration, int layer = -1, float normalizedTimeOffset = float.NegativeInfinity) =>
            Play(stateHashName, layer, normalizedTimeOffset);

        /// <summary>Applies a pending Play, then advances the current state by deltaTime.</summary>
        public void Update(float deltaTime)
        {
            CheckBinding();
            if (_pendingState != null)
            {
                _state = _pendingState;
                _time = _pendingTime;
                _pendingState = null;
            }
            if (_state != null) _time += deltaTime / Length(_state);
        }

        internal override void Tick(float deltaTime) => Update(deltaTime);

        float Length(string state)
        {
            var clip = m_Controller?.ClipOf(state);
            return clip != null && clip.length > 0 ? clip.length : 1f;
        }

        void CheckBinding()
        {
            if (_bound != m_Controller || m_Controller != null && _boundVersion != m_Controller.Version) Rebind();
        }

        void Rebind()
        {
            _bound = m_Controller;
            _boundVersion = m_Controller?.Version ?? 0;
            _state = m_Controller?.States.FirstOrDefault();
            _time = 0;
            _pendingState = null;
        }
    }
}
