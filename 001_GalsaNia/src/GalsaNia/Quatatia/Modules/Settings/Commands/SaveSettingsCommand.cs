/*
 * Command named "saveSettings" that carries a settings object. ExecuteCommand does nothing
 * locally, and the settings go into the command's transfer data under the key "settings".
 */
using System.Collections.Generic;
using GalsaNia.Quatatia.Modules.Commands;

namespace GalsaNia.Quatatia.Modules.Settings.Commands
{
    public class SaveSettingsCommand : AbstractCommand
    {
        private readonly ISettings _settings;

        public SaveSettingsCommand(ISettings settings)
        {
            _settings = settings;
        }

        protected override void ExecuteCommand()
        {
            
        }

        protected override void AddTransferData(Dictionary<string, object> data)
        {
            // Dictionary.Add throws if the "settings" key is already present.
            data.Add("settings", _settings);
        }

        public override string CommandName
        {
            get { return "saveSettings"; }
        }
    }
}
