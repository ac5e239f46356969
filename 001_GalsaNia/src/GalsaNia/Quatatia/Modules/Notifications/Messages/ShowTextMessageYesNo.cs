namespace GalsaNia.Quatatia.Modules.Notifications.Messages
{
    /// <summary>
    /// A text popup with yes and no; OnYes runs when the player confirms.
    /// </summary>
    public class ShowTextMessageYesNo : ShowTextMessage
    {
        public ShowTextMessageYesNo(object sender, string content, string title, string icon, NotificationDelegate onYes) : base(sender, content, title, icon)
        {
            OnYes = onYes;
        }

        public NotificationDelegate OnYes { get; private set; }
    }
}
