namespace GalsaNia.Quatatia.Modules.Notifications
{
    /// <summary>
    /// What a popup shows: its texts, its place in the queue and whether it may show in a friend's
    /// park.
    /// </summary>
    public interface INotificationData
    {
        string Title { get; set; }
        string Content { get; set; }
        PopupPriority Priority { get; set; }
        bool ShowInForeignPark { get; set; }
    }
}
