/*
 * Starts a service only after its dependencies and resets it on teardown. Initialize can be called
 * repeatedly: it returns false while any dependency is uninitialised, then calls InitializeSelf
 * once. IsInitialized needs both the subclass's IsInitializedSelf and every dependency.
 * DeInitialize calls DeInitializeSelf, disposes the cleanup tokens and clears both flags, so
 * Initialize can start it again.
 */
using System.Collections.Generic;
using System.Linq;
using GalsaNia.Core.Messages;

namespace GalsaNia.Core.Application
{
    /// <summary>
    /// A service that initialises itself (possibly asynchronously) after its dependencies.
    /// </summary>
    public abstract class InitializableService : IInitializable
    {
        protected IMessageBus _bus;
        private readonly List<MessageSubscriptionToken> _subscriptions = new List<MessageSubscriptionToken>();
        /// <summary>
        /// Marks that InitializeSelf was called; IsInitializedSelf may be set later, once a
        /// possibly asynchronous setup finishes.
        /// </summary>
        private bool _started;

        protected InitializableService(IMessageBus bus)
        {
            _bus = bus;
        }

        public virtual int PriorityNum
        {
            get { return 1; }
        }

        public virtual InitPriority Priority
        {
            get { return InitPriority.Normal; }
        }

        protected virtual IEnumerable<IInitializable> Dependencies
        {
            get { return Enumerable.Empty<IInitializable>(); }
        }

        /// <summary>
        /// Set by the service when its own initialisation has completed.
        /// </summary>
        protected bool IsInitializedSelf { get; set; }

        public bool IsInitialized
        {
            get { return IsInitializedSelf && Dependencies.All(each => each.IsInitialized); }
        }

        public bool Initialize()
        {
            if (!_started)
            {
                if (!Dependencies.All(each => each.IsInitialized))
                    return false;
                _started = true;
                InitializeSelf();
            }
            return true;
        }

        public void DeInitialize()
        {
            // Runs before the tokens are disposed, so subscriptions stay live during the subclass
            // teardown.
            DeInitializeSelf();
            foreach (var token in _subscriptions)
                token.Dispose();
            _subscriptions.Clear();
            _started = false;
            IsInitializedSelf = false;
        }

        protected void AddSubscribtionForCleanup(MessageSubscriptionToken token)
        {
            _subscriptions.Add(token);
        }

        protected abstract void InitializeSelf();

        protected abstract void DeInitializeSelf();
    }
}
