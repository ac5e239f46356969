/// <summary>
/// The two navigation steps a view can take: showing or closing.
/// </summary>
public enum NavigateAction
{
    Show,
    Close
}
