using System;
using GalsaNia.Core.Messages;

namespace Upgame.Alvario.Ads
{
    /// <summary>
    /// Asks the action column for the ad video button; onClick starts a video.
    /// </summary>
    public class AddAdVideoButtonMessage : MessageBase
    {
        public AddAdVideoButtonMessage(object sender, UserAdInfos data, Action<UserAdInfos> onClick) : base(sender)
        {
            Data = data;
            OnClick = onClick;
        }

        public UserAdInfos Data { get; private set; }
        public Action<UserAdInfos> OnClick { get; private set; }
    }
}
