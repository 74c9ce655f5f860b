/*
 * Adds small extension helpers for sequences.
 */
using System.Collections.Generic;
using System.Linq;

namespace Dazzle.BaseClassLibrary.Collections.Generic
{
    public static class EnumerableExtensions
    {
        /// <summary>
        /// string.Join treats null items as empty text and throws if the sequence is null.
        /// </summary>
        public static string StringJoin(this IEnumerable<string> source, string separator) => string.Join(separator, source);

        /// <summary>A new list holding the same items.</summary>
        public static List<T> CopyShallow<T>(this IEnumerable<T> source) => source.ToList();
    }
}
