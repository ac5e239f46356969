/// <summary>
/// Answers whether a named state flag is set on the bound entity.
/// </summary>
public interface IVisualGameEntityBinding
{
	bool HasStateFlag(string stateFlag);
}
