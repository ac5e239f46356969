using System.Collections;
using System.Collections.Generic;
using GalsaNia.Core.Game.Entities;
using GalsaNia.Core.Messages;
using GalsaNia.Core.Service;
using UnityEngine;

namespace GalsaNia.Quatatia.Modules.Info
{
    /// <summary>
    /// An in-game info panel over an entity (a prefab). Whoever opens it sets Entity, then calls
    /// Init and Show; the subscriptions made in Init end when the panel is hidden or re-initialised.
    /// </summary>
    public abstract class IngameInfo : MonoBehaviour
    {
        private const float ScaleSpeed = 5f;

        protected IMessageBus _messageBus;
        /// <summary>
        /// Whether the panel scales in on Show (and out on an animated Hide).
        /// </summary>
        protected bool _doScale = true;
        private readonly List<MessageSubscriptionToken> _subscriptions = new List<MessageSubscriptionToken>();

        public GameEntity Entity { get; set; }

        /// <summary>
        /// Whether the panel stays out of the player's "always show" setting for info panels.
        /// </summary>
        protected virtual bool IgnoreAlwaysShow
        {
            get { return false; }
        }

        public virtual void Init()
        {
            CleanupSubscriptions();
            _messageBus = ServiceLocator.Instance.GetService<IMessageBus>();
        }

        public virtual void Show()
        {
            gameObject.SetActive(true);
            transform.localScale = _doScale ? Vector3.zero : Vector3.one;
            if (_doScale)
                StartCoroutine(ScaleTo(1f));
        }

        public void Hide(bool animate)
        {
            CleanupSubscriptions();
            if (animate && _doScale)
                StartCoroutine(ScaleTo(0f));
            else
                gameObject.SetActive(false);
        }

        protected void AddSubscribtionForCleanup(MessageSubscriptionToken token)
        {
            _subscriptions.Add(token);
        }

        private void CleanupSubscriptions()
        {
            foreach (var token in _subscriptions)
                token.Dispose();
            _subscriptions.Clear();
        }

        /// <summary>
        /// Scales the panel to the target over a few frames; at 0 it is deactivated.
        /// </summary>
        private IEnumerator ScaleTo(float target)
        {
            var scale = transform.localScale.x;
            while (scale != target)
            {
                yield return null;
                var step = Time.deltaTime * ScaleSpeed;
                scale = target > scale ? System.Math.Min(target, scale + step) : System.Math.Max(target, scale - step);
                transform.localScale = Vector3.one * scale;
            }
            if (target == 0f)
                gameObject.SetActive(false);
        }

        private void OnDestroy()
        {
            CleanupSubscriptions();
        }
    }
}
