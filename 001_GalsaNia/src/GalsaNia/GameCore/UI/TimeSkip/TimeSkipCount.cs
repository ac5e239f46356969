using UnityEngine;
using UnityEngine.UI;

namespace GalsaNia.GameCore.UI.TimeSkip
{
    /// <summary>
    /// One skip slot in the time-skip decoration's panel (a prefab), greyed out once used.
    /// </summary>
    public class TimeSkipCount : MonoBehaviour
    {
        public static readonly Color UsedColor = new Color(0.5f, 0.5f, 0.5f, 1);

        public Image Icon;

        public VOTimeSkipCount Data
        {
            set
            {
                Icon.sprite = value.Icon;
                Icon.color = value.IsAvavilable ? Color.white : UsedColor;
            }
        }
    }
}
