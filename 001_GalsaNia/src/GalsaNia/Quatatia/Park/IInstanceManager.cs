namespace GalsaNia.Quatatia.Park
{
    public interface IInstanceManager
    {
        /// <summary>
        /// The park shown now, which may be a friend's.
        /// </summary>
        IParkInstance Current { get; }

        IParkInstance Own { get; }
    }
}
