/*
 * Task progress that reads 1 once the extension manager reports that the user has the extension,
 * and 0 otherwise.
 */
using GalsaNia.Quatatia.Modules.Tasks;

namespace GalsaNia.Quatatia.Modules.Extension.Tasks
{
    /// <summary>
    /// 1 once the extension is bought.
    /// </summary>
    public class ExtensionProgress : ITaskProgress
    {
        private readonly IExtensionManager _extensionManager;
        private readonly string _extensionId;

        public ExtensionProgress(IExtensionManager extensionManager, string extensionId)
        {
            _extensionManager = extensionManager;
            _extensionId = extensionId;
        }

        public float Count
        {
            // The manager is asked again on every read; nothing is cached.
            get { return _extensionManager.HasUserExtension(_extensionId) ? 1 : 0; }
        }
    }
}
