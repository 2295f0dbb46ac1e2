// Stand-in for the DistinctBy extension of WebGrease's Microsoft.Ajax.Utilities namespace, which no
// registry serves: the first element of each key, in the source's order.
using System;
using System.Collections.Generic;

namespace Microsoft.Ajax.Utilities
{
    public static class DistinctByExtension
    {
        public static IEnumerable<TSource> DistinctBy<TSource, TKey>(this IEnumerable<TSource> source, Func<TSource, TKey> keySelector)
        {
            var seen = new HashSet<TKey>();
            foreach (var item in source)
            {
                if (seen.Add(keySelector(item)))
                    yield return item;
            }
        }
    }
}
