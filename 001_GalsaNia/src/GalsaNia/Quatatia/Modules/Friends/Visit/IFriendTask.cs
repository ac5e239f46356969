namespace GalsaNia.Quatatia.Modules.Friends.Visit
{
    /// <summary>
    /// A job that a visiting friend can do.
    /// </summary>
    public interface IFriendTask
    {
    }
}
