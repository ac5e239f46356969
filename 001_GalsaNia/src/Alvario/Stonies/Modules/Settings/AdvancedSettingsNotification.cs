/*
 * Popup that shows the player's settings as toggles and writes them back when it closes.
 * ProcessData fetches the settings manager and fills every toggle from Data.Settings. Close copies
 * the toggle states back into that same settings object and saves it, so ProcessData must have run
 * before Close. Graphics quality and fullscreen take effect at once through listeners. The other
 * toggles only reach the settings object on close. Fullscreen is kept in PlayerPrefs, not in the
 * settings object.
 */
using GalsaNia.Quatatia.Modules.Notifications;
using GalsaNia.Core.Service;
using GalsaNia.Quatatia.Modules.Settings;
using UnityEngine;
using UnityEngine.UI;

namespace Alvario.Stonies.Modules.Settings
{
    /// <summary>
    /// Payload for the popup; Settings is the object the popup edits in place and passes to
    /// SaveSettings on close.
    /// </summary>
    public class AdvancedSettingsData : INotificationData
    {
        public string Title { get; set; }
        public string Content { get; set; }
        public PopupPriority Priority { get; set; }
        public bool ShowInForeignPark { get; set; }
        public ISettings Settings { get; set; }
    }

    public class AdvancedSettingsNotification : AbstractNotification<AdvancedSettingsData>
    {
        public GameObject GOLocalNotificationSettings;

        // Prefs
        public Toggle ToggleSound;
        public Toggle ToggleIngameInfo;

        // Graphics
        public Toggle ToggleHighGraphics;
        public Toggle ToggleFullscreen;

        // Reminders
        public Toggle ToggleNotifyBuildings;
        public Toggle ToggleNotifyPlayReminder24;
        public Toggle ToggleNotifyPlayReminder7;

        /// <summary>
        /// Set in ProcessData; Close relies on it already being set.
        /// </summary>
        private ISettingsManager _settingsManager;

        #region implementation

        public override void Close()
        {
            // The toggles are read after the base close, and the values are then saved in one
            // SaveSettings call.
            base.Close();
            Data.Settings.SoundEnabled = ToggleSound.isOn;
            Data.Settings.ShowIngameInfos = ToggleIngameInfo.isOn;
            Data.Settings.HighGraphicsEnabled = ToggleHighGraphics.isOn;
            Data.Settings.PlayReminder24Enabled = ToggleNotifyPlayReminder24.isOn;
            Data.Settings.PlayReminder7Enabled = ToggleNotifyPlayReminder7.isOn;
            Data.Settings.BuildingNotificationsEnabled = ToggleNotifyBuildings.isOn;
            _settingsManager.SaveSettings(Data.Settings);
        }

        protected override void ProcessData(AdvancedSettingsData data)
        {
            base.ProcessData(data);
            // Looked up on every ProcessData, so a reopened popup uses whatever manager is
            // registered at that time.
            _settingsManager = ServiceLocator.Instance.GetService<ISettingsManager>();
            RefreshSettings();
        }

        #endregion

        #region private methods

        private void RefreshSettings()
        {
            // A reopened popup still has its listeners from the last time; they are taken off
            // first, so each is added once.
            ToggleHighGraphics.onValueChanged.RemoveListener(OnToggleHighGraphics);
            ToggleFullscreen.onValueChanged.RemoveListener(OnToggleFullscreen);
            ToggleSound.isOn = Data.Settings.SoundEnabled;
            ToggleIngameInfo.isOn = Data.Settings.ShowIngameInfos;
            ToggleHighGraphics.isOn = Data.Settings.HighGraphicsEnabled;
            ToggleNotifyBuildings.isOn = Data.Settings.BuildingNotificationsEnabled;
            ToggleNotifyPlayReminder24.isOn = Data.Settings.PlayReminder24Enabled;
            ToggleNotifyPlayReminder7.isOn = Data.Settings.PlayReminder7Enabled;
            // PlayerPrefs.GetInt returns 0 for a missing key, so the toggle shows off until a
            // fullscreen value has been stored once.
            ToggleFullscreen.isOn = PlayerPrefs.GetInt("fullscreen_enabled") == 1;
            // Listeners are added only after the toggles are set, so filling them from stored
            // values does not change quality or screen mode.
            ToggleHighGraphics.onValueChanged.AddListener(OnToggleHighGraphics);
            ToggleFullscreen.onValueChanged.AddListener(OnToggleFullscreen);
        }

        private void OnToggleHighGraphics(bool val)
        {
            // On selects quality level 1, off selects level 0.
            QualitySettings.SetQualityLevel(val ? 1 : 0);
        }

        private void OnToggleFullscreen(bool isOn)
        {
            // Stored so that RefreshSettings shows the same state the next time the popup opens.
            PlayerPrefs.SetInt("fullscreen_enabled", isOn ? 1 : 0);
            Screen.fullScreen = isOn;

            if(isOn)
            {
                // Turning fullscreen on also restores the start resolution from Bootstrap; turning
                // it off only clears Screen.fullScreen.
                Screen.SetResolution(Bootstrap.StartWidth, Bootstrap.StartHeight, true);
            }
        }

        #endregion
    }
}
