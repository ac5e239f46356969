/*
 * Keeps one ISettings object for the game. Initialization asks the settings service once and marks
 * this service initialized only when the answer arrives; an error is only logged. SaveSettings
 * replaces the held object, runs a save command with it and then publishes a change message.
 */
using GalsaNia.Core.Application;
using GalsaNia.Core.Messages;
using GalsaNia.Core.Utils;
using GalsaNia.Quatatia.Modules.Settings.Commands;
using GalsaNia.Quatatia.Modules.Settings.Messages;

namespace GalsaNia.Quatatia.Modules.Settings
{
    /// <summary>
    /// Loads the player's settings from the server; saving sends them back and tells the game.
    /// </summary>
    public class SettingsManager : InitializableService, ISettingsManager
    {
        private readonly SettingsService _service;

        public SettingsManager(IMessageBus bus, SettingsService service) : base(bus)
        {
            _service = service;
        }

        /// <summary>
        /// Null until the first getSettings answer arrives.
        /// </summary>
        public ISettings Settings { get; private set; }

        protected override void InitializeSelf()
        {
            _service.getSettings.Call(settings =>
            {
                Settings = settings;
                IsInitializedSelf = true;
            }, error => Logger.Log("[Settings]Error during getSettings: " + error.message, LogLevel.Error));
        }

        protected override void DeInitializeSelf()
        {
        }

        public void SaveSettings(ISettings settings)
        {
            Settings = settings;
            new SaveSettingsCommand(settings).Execute();
            // Published after Settings is set, so a handler that reads Settings sees the new
            // values.
            _bus.Publish(new SettingsChangedMessage(this, settings));
        }
    }
}
