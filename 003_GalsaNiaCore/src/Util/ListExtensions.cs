/*
 * Swaps the elements at two indexes in place; when n equals m the list is unchanged.
 */
using System.Collections.Generic;

namespace GalsaNia.Core.Util
{
    public static class ListExtensions
    {
        public static void Swap<T>(this IList<T> list, int n, int m)
        {
            var temp = list[n];
            list[n] = list[m];
            list[m] = temp;
        }
    }
}
