using UnityEngine;

namespace Alvario.Various
{
    /// <summary>
    /// Serializable so that Unity can store keyed values of T in assets and scenes.
    /// </summary>
    [System.Serializable]
    public class StringObjectPair<T>
    {
        [SerializeField]
        public T Obj;

        [SerializeField]
        public string Key;
    }
}
