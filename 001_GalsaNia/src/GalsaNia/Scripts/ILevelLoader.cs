/*
 * Loads a named level as an enumerator that is stepped to completion, and clears it.
 */
using System.Collections;

namespace GalsaNia.Scripts
{
    public interface ILevelLoader
    {
        IEnumerator Load(string level);

        void Clear();
    }
}
