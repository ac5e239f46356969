using GalsaNia.Core.Application;

namespace GalsaNia.Quatatia.Modules.Settings
{
    public interface ISettingsManager : IInitializable
    {
        /// <summary>
        /// The player's settings from the server.
        /// </summary>
        ISettings Settings { get; }

        void SaveSettings(ISettings settings);
    }
}
