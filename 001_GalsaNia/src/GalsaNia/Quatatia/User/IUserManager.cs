/*
 * An initializable service that exposes the loaded player data.
 */
using GalsaNia.Core.Application;

namespace GalsaNia.Quatatia.User
{
    public interface IUserManager : IInitializable
    {
        VOUser User { get; }
    }
}
