using UnityEngine;

namespace GalsaNia.GameCore.UI.TimeSkip
{
    /// <summary>
    /// One skip of a time-skip decoration: its reward icon and whether it is still to be used.
    /// </summary>
    public class VOTimeSkipCount
    {
        public Sprite Icon { get; set; }
        public bool IsAvavilable { get; set; }
    }
}
