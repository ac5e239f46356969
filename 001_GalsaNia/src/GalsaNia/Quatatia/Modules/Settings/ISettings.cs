/*
 * Six on/off preferences, each read and written as a plain bool; VOSettings maps each one to a key
 * in the server's JSON.
 */
namespace GalsaNia.Quatatia.Modules.Settings
{
    /// <summary>
    /// The player's preferences.
    /// </summary>
    public interface ISettings
    {
        bool SoundEnabled { get; set; }
        bool ShowIngameInfos { get; set; }
        bool HighGraphicsEnabled { get; set; }
        bool PlayReminder24Enabled { get; set; }
        bool PlayReminder7Enabled { get; set; }
        bool BuildingNotificationsEnabled { get; set; }
    }
}
