/*
 * Settings of one hint, set once in the constructor and sent in a ShowHintMessage to the hint
 * layer.
 */
namespace GalsaNia.Quatatia.Modules.Hints
{
    /// <summary>
    /// A hint to show: its id (to hide it again), texts and how it is shown.
    /// </summary>
    public class HintConfig
    {
        /// <summary>
        /// The arguments are stored unchanged; none of them is checked.
        /// </summary>
        public HintConfig(string id, string text, string buttonText, bool closable, HintPriority priority, int delay, HintManager.RenderTypes renderType, bool modal)
        {
            Id = id;
            Text = text;
            ButtonText = buttonText;
            Closable = closable;
            Priority = priority;
            Delay = delay;
            RenderType = renderType;
            Modal = modal;
        }

        /// <summary>
        /// HideHintMessage uses this id to hide the hint again.
        /// </summary>
        public string Id { get; private set; }
        public string Text { get; private set; }
        public string ButtonText { get; private set; }
        public bool Closable { get; private set; }
        public HintPriority Priority { get; private set; }
        public int Delay { get; private set; }
        public HintManager.RenderTypes RenderType { get; private set; }
        /// <summary>
        /// Modal and Closable are separate flags, so a hint may be modal but not closable.
        /// </summary>
        public bool Modal { get; private set; }
    }
}
