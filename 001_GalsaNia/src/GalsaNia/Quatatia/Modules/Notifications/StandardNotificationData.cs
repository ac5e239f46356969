/*
 * A settable implementation of INotificationData; Priority defaults to Normal and
 * ShowInForeignPark to false.
 */
namespace GalsaNia.Quatatia.Modules.Notifications
{
    public class StandardNotificationData : INotificationData
    {
        public string Title { get; set; }
        public string Content { get; set; }
        public PopupPriority Priority { get; set; }
        public bool ShowInForeignPark { get; set; }
    }
}
