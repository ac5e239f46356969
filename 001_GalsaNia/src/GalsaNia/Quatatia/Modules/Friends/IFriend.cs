namespace GalsaNia.Quatatia.Modules.Friends
{
    /// <summary>
    /// A friend whose park is being visited.
    /// </summary>
    public interface IFriend
    {
    }
}
