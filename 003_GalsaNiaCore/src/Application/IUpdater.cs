/*
 * Registers updatables that receive TimedUpdate ticks until they return false.
 */
namespace GalsaNia.Core.Application
{
    public interface IUpdater
    {
        void AddUpdatable( IUpdatable updatable );
    }
}
