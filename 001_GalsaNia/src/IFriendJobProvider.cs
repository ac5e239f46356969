using GalsaNia.Quatatia.Modules.Friends.Visit;
using System.Collections.Generic;

/// <summary>
/// IFriendJobProvider describes a class which provides a
/// set of tasks which can be done by friends.
/// </summary>
internal interface IFriendJobProvider
{
    /// <summary>
    /// Gets a collection the friends may manage
    /// </summary>
    /// <returns>Returns a collection of tasks</returns>
    IEnumerable<IFriendTask> GetPotentialFriendJobs();
}
