/*
 * Carries the playback item whose start or completion AutoAnimationController reports to
 * subscribers.
 */
using System;

namespace GalsaNia.Animations
{
    public class AutoAnimationEventArgs : EventArgs
    {
        public AutoAnimationEventArgs(AutoAnimationPlaybackItem item)
        {
            Item = item;
        }

        public AutoAnimationPlaybackItem Item { get; private set; }
    }
}
