using System;

namespace Upgame.Alvario.Ads
{
    /// <summary>
    /// The player's ad videos: how many may be watched and how many are left.
    /// </summary>
    public class UserAdInfos
    {
        /// <summary>
        /// Raised after a video was watched, with the number left.
        /// </summary>
        public event Action<int> EventWatchedVideo;

        public int MaxVideos { get; set; }
        public int VideosLeft { get; set; }

        public void WatchedVideo()
        {
            VideosLeft--;
            if (EventWatchedVideo != null)
                EventWatchedVideo(VideosLeft);
        }
    }
}
