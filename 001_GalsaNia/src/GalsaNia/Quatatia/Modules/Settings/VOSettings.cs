/*
 * The JSON form of the player's settings: Newtonsoft.Json reads and writes each ISettings flag
 * under its snake_case key, and a key missing from the answer leaves its flag false.
 */
using Newtonsoft.Json;

namespace GalsaNia.Quatatia.Modules.Settings
{
    public class VOSettings : ISettings
    {
        [JsonProperty("sound_enabled")]
        public bool SoundEnabled { get; set; }

        [JsonProperty("show_ingame_infos")]
        public bool ShowIngameInfos { get; set; }

        [JsonProperty("high_graphics_enabled")]
        public bool HighGraphicsEnabled { get; set; }

        [JsonProperty("play_reminder_24_enabled")]
        public bool PlayReminder24Enabled { get; set; }

        [JsonProperty("play_reminder_7_enabled")]
        public bool PlayReminder7Enabled { get; set; }

        [JsonProperty("building_notifications_enabled")]
        public bool BuildingNotificationsEnabled { get; set; }
    }
}
