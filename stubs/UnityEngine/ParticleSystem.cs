// Stand-in for the Unity engine: a ParticleSystem that keeps a list of particles and ages them each
// frame; nothing is drawn. A non-looping system stops emitting after duration and dies with its
// last particle.
using System.Collections.Generic;

namespace UnityEngine
{
    public class ParticleSystem : Component
    {
        public struct Particle
        {
            public Vector3 position;
            public Vector3 velocity;
            public float remainingLifetime;
            public float startLifetime;
            public float startSize;
            public Color32 startColor;
            public Vector3 GetCurrentSize3D(ParticleSystem system) => new Vector3(startSize, startSize, startSize);
            public Color32 GetCurrentColor(ParticleSystem system) => startColor;
        }

        const int MaxParticles = 1000;
        readonly List<Particle> _particles = new List<Particle>();
        bool _playing, _paused;
        float _time, _toEmit;

        [SerializeField] bool m_Loop = true, m_PlayOnAwake = true, m_Emission = true;
        [SerializeField] float m_Duration = 5f, m_StartLifetime = 5f, m_StartSize = 1f, m_EmissionRate = 10f;
        [SerializeField] Color m_StartColor = Color.white;

        public bool loop { get { return m_Loop; } set { m_Loop = value; } }
        public bool playOnAwake { get { return m_PlayOnAwake; } set { m_PlayOnAwake = value; } }
        public bool enableEmission { get { return m_Emission; } set { m_Emission = value; } }
        public float duration { get { return m_Duration; } set { m_Duration = value; } }
        public float startLifetime { get { return m_StartLifetime; } set { m_StartLifetime = value; } }
        public float startSize { get { return m_StartSize; } set { m_StartSize = value; } }
        public Color startColor { get { return m_StartColor; } set { m_StartColor = value; } }
        public float emissionRate { get { return m_EmissionRate; } set { m_EmissionRate = value; } }
        public bool isPlaying => _playing && !_paused;
        public int particleCount => _particles.Count;

        public void Play(bool withChildren = true)
        {
            if (!_playing) _time = 0;
            _playing = true;
            _paused = false;
            if (withChildren) ForChildren(p => p.Play(false));
        }

        public void Stop(bool withChildren = true)
        {
            _playing = false;
            if (withChildren) ForChildren(p => p.Stop(false));
        }

        /// <summary>Fast-forwards by t seconds (from the start when restart), then pauses.</summary>
        public void Simulate(float t, bool withChildren = true, bool restart = true)
        {
            if (restart) { _particles.Clear(); _time = 0; }
            _playing = true;
            Step(t);
            _paused = true;
            if (withChildren) ForChildren(p => p.Simulate(t, false, restart));
        }

        public void Emit(int count)
        {
            // Particles here start at the origin with zero velocity and so never move, unlike
            // Unity, where Emit places them by the shape module and gives them the start speed.
            for (var i = 0; i < count && _particles.Count < MaxParticles; i++)
                _particles.Add(new Particle { remainingLifetime = m_StartLifetime, startLifetime = m_StartLifetime, startSize = m_StartSize, startColor = m_StartColor });
        }

        /// <summary>True while emitting or while a particle lives (in child systems too when asked).</summary>
        public bool IsAlive(bool withChildren = true)
        {
            if (_playing || _particles.Count > 0) return true;
            if (withChildren)
                foreach (var p in GetComponentsInChildren<ParticleSystem>(true))
                    if (p != this && p.IsAlive(false)) return true;
            return false;
        }

        public int GetParticles(Particle[] particles)
        {
            var n = System.Math.Min(particles.Length, _particles.Count);
            _particles.CopyTo(0, particles, 0, n);
            return n;
        }

        // Like Unity, a play-on-awake system plays again each time its object is activated.
        internal override void OnActivated() { if (m_PlayOnAwake) Play(false); }
        internal override void Tick(float deltaTime) { if (!_paused) Step(deltaTime); }

        void Step(float dt)
        {
            for (var i = _particles.Count - 1; i >= 0; i--)
            {
                var p = _particles[i];
                p.remainingLifetime -= dt;
                p.position += p.velocity * dt;
                if (p.remainingLifetime <= 0) _particles.RemoveAt(i); else _particles[i] = p;
            }
            if (!_playing) return;
            _time += dt;
            if (m_Emission && (m_Loop || _time <= m_Duration))
            {
                _toEmit += m_EmissionRate * dt;
                var n = (int)_toEmit;
                _toEmit -= n;
                Emit(n);
            }
            if (!m_Loop && _time >= m_Duration) _playing = false;
        }

        void ForChildren(System.Action<ParticleSystem> action)
        {
            foreach (var p in GetComponentsInChildren<ParticleSystem>(true))
                if (p != this) action(p);
        }
    }
}
