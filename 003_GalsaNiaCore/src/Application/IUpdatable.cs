namespace GalsaNia.Core.Application
{
    public interface IUpdatable
    {
        /// <summary>
        /// Called on every tick; true keeps the updatable registered.
        /// </summary>
        bool TimedUpdate( float dtime );
    }
}
