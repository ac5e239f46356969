/*
 * A message that carries the text, color and map cell of a floating text; all three are fixed when
 * it is constructed.
 */
using GalsaNia.Core.Game;
using GalsaNia.Core.Messages;
using UnityEngine;

namespace GalsaNia.Quatatia.Modules.Notifications.Messages
{
    /// <summary>
    /// A text that rises above a map cell.
    /// </summary>
    public class ShowScrollingMessageMessage : MessageBase
    {
        /// <summary>
        /// The text is shown as given, so callers pass already localized strings.
        /// </summary>
        public ShowScrollingMessageMessage(object sender, string text, Color color, Cell cell) : base(sender)
        {
            Text = text;
            Color = color;
            Cell = cell;
        }

        public string Text { get; private set; }
        public Color Color { get; private set; }
        public Cell Cell { get; private set; }
    }
}
