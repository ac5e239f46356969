/*
 * Hint priorities, declared from Low to High.
 */
namespace GalsaNia.Quatatia.Modules.Hints
{
    public enum HintPriority
    {
        Low,
        Normal,
        High
    }
}
