namespace GalsaNia.Quatatia.Park
{
    /// <summary>
    /// Holds the player's own park, which is also the current one while no friend's park is shown.
    /// </summary>
    public class InstanceManager : IInstanceManager
    {
        public InstanceManager(IParkInstance own)
        {
            Own = own;
            Current = own;
        }

        public IParkInstance Current { get; private set; }

        public IParkInstance Own { get; private set; }
    }
}
