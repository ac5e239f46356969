using System;
using GalsaNia.Assets.Scripts.Actors;

namespace GalsaNia.Quatatia.Modules.Agents.Jobs
{
    /// <summary>
    /// Something an agent does with its actor until it is done or stopped. A stopped job may be
    /// started again.
    /// </summary>
    public abstract class AgentJob
    {
        private Action<AgentJob> _onDone;

        protected IActorController Controller { get; private set; }

        /// <summary>
        /// onDone runs once the job has finished by itself, not when it is stopped.
        /// </summary>
        public void Start(IActorController controller, Action<AgentJob> onDone)
        {
            Controller = controller;
            _onDone = onDone;
            OnStart();
        }

        public virtual void Stop()
        {
            _onDone = null;
        }

        protected abstract void OnStart();

        protected void Done()
        {
            var onDone = _onDone;
            _onDone = null;
            if (onDone != null)
                onDone(this);
        }
    }
}
