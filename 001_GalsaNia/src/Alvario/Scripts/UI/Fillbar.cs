using UnityEngine;
using UnityEngine.UI;

namespace Alvario.Scripts.UI
{
    /// <summary>
    /// A bar filled to Value (0..1): the fill image is scaled to that width.
    /// </summary>
    public class Fillbar : MonoBehaviour
    {
        public Image ImgFill;

        private float _value;

        public float Value
        {
            get { return _value; }
            set
            {
                _value = value;
                ImgFill.transform.localScale = new Vector3(value, 1f, 1f);
            }
        }
    }
}
