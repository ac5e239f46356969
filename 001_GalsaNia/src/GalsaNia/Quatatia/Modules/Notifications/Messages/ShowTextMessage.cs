/*
 * A popup request that holds content, title and icon name, all fixed at construction.
 * ShowTextMessageYesNo extends it with a confirm callback.
 */
namespace GalsaNia.Quatatia.Modules.Notifications.Messages
{
    /// <summary>
    /// A text popup with an OK button.
    /// </summary>
    public class ShowTextMessage : ShowPopupMessage
    {
        /// <summary>
        /// Content comes before title in the argument list, which callers must follow.
        /// </summary>
        public ShowTextMessage(object sender, string content, string title, string icon) : base(sender)
        {
            Content = content;
            Title = title;
            Icon = icon;
        }

        public string Content { get; private set; }
        public string Title { get; private set; }
        public string Icon { get; private set; }
    }
}
