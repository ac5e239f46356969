/*
 * Action-column button for ad videos, with the lowest priority, 0. It listens to its UserAdInfos
 * for watched videos and shows watched over max. When no videos are left it raises OnDestroy, so
 * ActionButtons drops it, and then destroys itself.
 */
using System;
using GalsaNia.Core.Messages;
using Upgame.Alvario.Ads;
using Alvario.Stonies.UI;
using UnityEngine;
using UnityEngine.UI;

namespace GameCore.UI.Various
{
    public class AdVideoActionButton : DataButton<UserAdInfos>
    {
        public Text TxtCounter;

        protected override int Priority
        {
            get { return 0; }
        }

        public override event Action<ActionButton> OnDestroy;

        public override void Click()
        {
            // Passes the button's data to the subscriber; with no subscriber, a click does
            // nothing.
            if (OnClick != null)
                OnClick(Data);
        }

        public override void SetData(UserAdInfos data, IMessageBus messageBus)
        {
            // The data outlives the button, so the button stops listening to data it drops.
            if (Data != null)
                Data.EventWatchedVideo -= OnWatchedVideo;
            base.SetData(data, messageBus);

            data.EventWatchedVideo += OnWatchedVideo;
            // Shows watched over max: MaxVideos 5 with VideosLeft 3 gives "2/5".
            TxtCounter.text = (data.MaxVideos - data.VideosLeft).ToString() + '/' + data.MaxVideos;
        }

        private void OnWatchedVideo(int videosLeft)
        {
            // A button destroyed from outside compares equal to null; it stops listening then.
            if (this == null)
            {
                Data.EventWatchedVideo -= OnWatchedVideo;
                return;
            }
            // At zero left, it stops listening and raises OnDestroy before Destroy, so the
            // column's list does not keep a destroyed button.
            if (videosLeft <= 0)
            {
                Data.EventWatchedVideo -= OnWatchedVideo;
                if (OnDestroy != null)
                    OnDestroy(this);
                Destroy(gameObject);
                return;
            }
            TxtCounter.text = (Data.MaxVideos - videosLeft).ToString() + '/' + Data.MaxVideos;
        }

        public override event Action<UserAdInfos> OnClick;
    }
}
