using System.Collections.Generic;
using GalsaNia.Animations;
using GalsaNia.Animations.Config;
using GalsaNia.Assets.Scripts.Actors;
using GalsaNia.Core.Game.Entities;
using GalsaNia.Quatatia.Modules.Agents.Jobs;
using UnityEngine;

namespace GalsaNia.Quatatia.Modules.Agents
{
    /// <summary>
    /// Makes a park object's game object an actor and runs its behaviour jobs one at a time, in the
    /// order they were added.
    /// </summary>
    public class AgentModule : IGameEntityModule
    {
        private readonly List<AgentJob> _jobs = new List<AgentJob>();
        private AgentJob _current;

        /// <summary>
        /// The game object's prefab holds its Animator, animation player and clips; a placeholder
        /// prefab without them gets empty ones. The animations come from the config at the path.
        /// </summary>
        public AgentModule(GameObject gameObject, string animationConfig)
        {
            var player = gameObject.GetComponent<SimpleMecanimAnimationPlayer>();
            if (player == null)
                player = gameObject.AddComponent<SimpleMecanimAnimationPlayer>();
            var clips = gameObject.GetComponent<SimpleAnimationResourceProvider>();
            if (clips == null)
                clips = gameObject.AddComponent<SimpleAnimationResourceProvider>();
            var actor = gameObject.AddComponent<ActorController>();
            actor.Init(Resources.Load<AutoAnimationConfig>(animationConfig), clips, new SimpleAutoAnimationFilter(), player);
            Controller = actor;
        }

        public GameEntity Owner { get; set; }

        public IActorController Controller { get; private set; }

        /// <summary>
        /// With clearJobs the current and the waiting jobs end and this one starts at once; otherwise
        /// it waits behind them.
        /// </summary>
        public void AddBehaviourJob(AgentJob job, bool clearJobs)
        {
            if (clearJobs)
            {
                _jobs.Clear();
                if (_current != null)
                    _current.Stop();
                _current = null;
            }
            _jobs.Add(job);
            if (_current == null)
                StartNext();
        }

        /// <summary>
        /// Runs the job at once; the job it interrupts starts again when it is done.
        /// </summary>
        public void InterruptedCurrentJob(AgentJob job)
        {
            if (_current != null)
            {
                _current.Stop();
                _jobs.Insert(0, _current);
                _current = null;
            }
            _jobs.Insert(0, job);
            StartNext();
        }

        private void StartNext()
        {
            if (_jobs.Count == 0)
                return;
            _current = _jobs[0];
            _jobs.RemoveAt(0);
            _current.Start(Controller, OnJobDone);
        }

        private void OnJobDone(AgentJob job)
        {
            if (job != _current)
                return;
            _current = null;
            StartNext();
        }
    }
}
