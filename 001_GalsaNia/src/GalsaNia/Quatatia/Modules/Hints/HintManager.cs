namespace GalsaNia.Quatatia.Modules.Hints
{
    /// <summary>
    /// Names the ways the hint layer, which shows the hints of ShowHintMessage, places a hint.
    /// </summary>
    public static class HintManager
    {
        public enum RenderTypes
        {
            Arbitrarily
        }
    }
}
