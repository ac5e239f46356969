/// <summary>
/// Two contracts: asking whether a named visual state exists, and refreshing a component's visual
/// state.
/// </summary>
public interface IVisualStateProvider
{
    bool HasVisualState(string state);
}

namespace GalsaNia.Scripts.Rendering
{
    public interface IVisualStateComponent
    {
        void UpdateVisualState();
    }
}
