using System;
using UnityEngine;

namespace GalsaNia.Quatatia.Modules.Effects
{
    /// <summary>
    /// An icon with the amount collected, flying from one UI position to another.
    /// </summary>
    public class CollectEffect : IVisualEffect
    {
        private Action _onDone;

        public CollectEffect(Sprite icon, Vector3 from, Vector3 to, int amount)
        {
            Icon = icon;
            From = from;
            To = to;
            Amount = amount;
        }

        public Sprite Icon { get; private set; }
        public Vector3 From { get; private set; }
        public Vector3 To { get; private set; }
        public int Amount { get; private set; }

        public void SetOnDoneCallback(Action callback)
        {
            _onDone = callback;
        }

        /// <summary>
        /// Called by the effect system when the icon has arrived.
        /// </summary>
        public void Done()
        {
            if (_onDone != null)
                _onDone();
        }
    }
}
