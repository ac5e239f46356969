/// <summary>
/// Cloud motion choice: switch between left and right, or keep one direction.
/// </summary>
public enum eCloudFlowBehavior
{
    SwitchLeftRight,
    FlowTheSameWay
}
