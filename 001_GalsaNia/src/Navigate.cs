using System;
using GalsaNia.Core.Messages;

/// <summary>
/// Asks the window system to show or close the window of the given type, with an action telling
/// it what to show.
/// </summary>
public class Navigate : MessageBase
{
    public Navigate(object sender, Type windowType, NavigateAction action, WindowMode mode, object windowAction, bool addToHistory) : base(sender)
    {
        WindowType = windowType;
        Action = action;
        Mode = mode;
        WindowAction = windowAction;
        AddToHistory = addToHistory;
    }

    public Type WindowType { get; private set; }
    public NavigateAction Action { get; private set; }
    public WindowMode Mode { get; private set; }
    public object WindowAction { get; private set; }
    public bool AddToHistory { get; private set; }
}
