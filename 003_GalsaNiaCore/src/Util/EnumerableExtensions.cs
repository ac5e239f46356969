/*
 * Helpers over sequences: they make a sequence safe to enumerate more than once, pick distinct
 * random items, wrap one item as a sequence, convert to an array or list without copying when the
 * type already matches, and return every element that shares the smallest key.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace GalsaNia.Core.Util
{
    public static class EnumerableExtensions
    {
        public static IEnumerable<T> AsMultiEnumerable<T>(this IEnumerable<T> @this)
        {
            // Any ICollection<T> is returned as is. Any other sequence is copied to an array, so a
            // lazy query is not run again on each enumeration.
            return (@this as ICollection<T>) ?? @this.ToArray();
        }

        /// <summary>
        /// This is an iterator, so the count check throws only when enumeration starts, not when
        /// the method is called.
        /// </summary>
        public static IEnumerable<T> GetRandomDistinctElements<T>(this IList<T> @this, int count)
        {
            if (count > @this.Count)
                throw new ArgumentException("count > this.Count", "count");

            var rand = new Random();
            var indexes = new List<int>(@this.Count);

            for (int i = 0; i < @this.Count; i++) indexes.Add(i);

            // Each pick removes its index from the pool, so no element comes back twice, and a
            // count of 0 yields nothing. For a 3-item list and a count of 2, two of the indexes 0,
            // 1 and 2 are drawn in random order.
            while (count > 0)
            {
                var idx = rand.Next(indexes.Count);
                var itemIndex = indexes[idx];
                indexes.RemoveAt(idx);
                --count;
                yield return @this[itemIndex];
            }

            yield break;
        }

        public static IEnumerable<T> Yield<T>(this T item)
        {
            yield return item;
        }

        public static T[] AsArray<T>(this IEnumerable<T> @this)
        {
            if (@this == null) return null;

            return (@this as T[]) ?? @this.ToArray();
        }

        public static List<T> AsList<T>(this IEnumerable<T> @this)
        {
            if (@this == null) return null;

            return (@this as List<T>) ?? @this.ToList();
        }

        /// <summary>
        /// On an empty source, min stays default(T), and the returned query over that same empty
        /// source yields nothing.
        /// </summary>
        public static IEnumerable<T> ElemenentWithMin<T,TCompare>(this IEnumerable<T> @this, Func<T,TCompare> func) where TCompare:IComparable
        {
            T min = default(T);
            var found = false;

            // The first element always becomes min, so an element equal to default(T) can be it.
            foreach (var each in @this.Where(each => !found || func(each).CompareTo(func(min)) < 0))
            {
                min = each;
                found = true;
            }

            // This lazy query enumerates the source again, so the source must allow several
            // passes. For keys 3, 1, 1, both elements with key 1 are returned.
            return @this.Where(each => func(min).CompareTo(func(each)) == 0);
        }
    }
}
