using UnityEngine;
using UnityEngine.UI;

namespace GalsaNia.Quatatia.Modules.Info.Scripts
{
    /// <summary>
    /// An info panel with a countdown label; OnTick runs once a second while the panel is shown.
    /// </summary>
    public abstract class IngameInfoWithTimer : IngameInfo
    {
        private const float TickInterval = 1f;

        public Text TimeLabel;
        private float _nextTick;

        private void Update()
        {
            if (Time.realtimeSinceStartup >= _nextTick)
                OnTick();
        }

        /// <summary>
        /// Schedules the next tick.
        /// </summary>
        protected virtual void OnTick()
        {
            _nextTick = Time.realtimeSinceStartup + TickInterval;
        }
    }
}
