using GalsaNia.Quatatia.Modules.Friends;

/// <summary>
/// IFriendsUiSubject describes a interface for managing a visit
/// and interact with the view.
/// </summary>
public interface IFriendsUiSubject
{
    #region Events

    /// <summary>
    /// Occurs when friend visit should be ended.
    /// </summary>
    event FriendVisitReturn OnReturn;

    /// <summary>
    /// Occurs when friend are finished with his jobs.
    /// </summary>
    event FriendVisitReturn OnJobDone;

    #endregion

    /// <summary>
    /// Friend associated with the visit
    /// </summary>
    IFriend Friend { get; }

    /// <summary>
    /// Gets the total possible friend jobs.
    /// </summary>
    int TotalJobs { get; }

    /// <summary>
    /// Gets the performed friend jobs.
    /// </summary>
    int JobsDone { get; }

    /// <summary>
    /// Gets whether the friends jobs where fulfilled.
    /// </summary>
    bool JobsDonePayed { get; }

    /// <summary>
    /// Changes the state of payment being fulfilled.
    /// </summary>
    void PayedJobsDone();

    /// <summary>
    /// Tells that we close friends view, the parameter tells if popup was shown.
    /// </summary>
    void GoBack(bool popupShown);

    /// <summary>
    /// Moves view to chair where friend is sitting.
    /// This should be called after popup is closed/fordisplay.
    /// </summary>
    void FocusJob();

    bool ViewOnly { get; }
}

/// <summary>
/// Both events use this type and pass the subject that raised them, so one handler can serve
/// several visits.
/// </summary>
public delegate void FriendVisitReturn(IFriendsUiSubject subject);
public delegate void FriendJobDone(IFriendsUiSubject subject);
