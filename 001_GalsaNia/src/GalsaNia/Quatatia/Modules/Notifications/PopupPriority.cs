namespace GalsaNia.Quatatia.Modules.Notifications
{
    /// <summary>
    /// The order of queued popups: higher first.
    /// </summary>
    public enum PopupPriority
    {
        Normal,
        High
    }
}
