namespace GalsaNia.Quatatia.Modules.Notifications
{
    /// <summary>
    /// A popup shown to the player.
    /// </summary>
    public interface INotification
    {
    }
}
