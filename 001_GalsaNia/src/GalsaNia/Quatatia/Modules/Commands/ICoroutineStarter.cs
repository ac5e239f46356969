using System.Collections;
using UnityEngine;

namespace GalsaNia.Quatatia.Modules.Commands
{
    /// <summary>
    /// Runs coroutines for code that is not a MonoBehaviour.
    /// </summary>
    public interface ICoroutineStarter
    {
        Coroutine StartCoroutine(IEnumerator routine);
    }
}
