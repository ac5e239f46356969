/*
 * During initialization, fetches the player through getUser and stores the result. It serves the
 * evo level by looking up the player's stored level number in the evo level manager. User stays
 * null until the call succeeds, so reading EvoLevel before then fails with a null reference. A
 * failed request is only logged and leaves the service uninitialized.
 */
using System.Collections.Generic;
using GalsaNia.Core.Application;
using GalsaNia.Core.Messages;
using GalsaNia.Core.Utils;
using GalsaNia.Quatatia.Modules.EvoLevel;

namespace GalsaNia.Quatatia.User
{
    /// <summary>
    /// Loads the player from the server; the player's evo level is looked up in the evo levels.
    /// </summary>
    public class UserManager : InitializableService, IUserManager, IEvoLevelProvider
    {
        private readonly UserService _service;
        private readonly IEvoLevelManager _evoLevelManager;

        public UserManager(IMessageBus bus, UserService service, IEvoLevelManager evoLevelManager) : base(bus)
        {
            _service = service;
            _evoLevelManager = evoLevelManager;
        }

        public VOUser User { get; private set; }

        public IEvoLevel EvoLevel
        {
            // Looked up on every read with no caching, so it follows any change to User.EvoLevel.
            get { return _evoLevelManager.GetEvoLevelData(User.EvoLevel); }
        }

        protected override IEnumerable<IInitializable> Dependencies
        {
            // The evo level manager is the only dependency, and EvoLevel reads from it.
            get { return new IInitializable[] { _evoLevelManager }; }
        }

        protected override void InitializeSelf()
        {
            // User is assigned before IsInitializedSelf, so the player is in place as soon as the
            // service counts as initialized.
            _service.getUser.Call(user =>
            {
                User = user;
                IsInitializedSelf = true;
            }, error => Logger.Log("[User]Error during getUser: " + error.message, LogLevel.Error));
        }

        protected override void DeInitializeSelf()
        {
        }
    }
}
