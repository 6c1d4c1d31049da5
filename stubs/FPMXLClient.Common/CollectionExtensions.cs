// Stand-in for the collection extension methods of FPMXLClient.Common, part of a library of the product that
// the repository does not hold (IsNullOrEmpty, AddRange, ForEach on any sequence or collection).
using System;
using System.Collections.Generic;
using System.Linq;

namespace FPMXLClient.Common
{
    public static partial class CollectionExtensions
    {
        public static bool IsNullOrEmpty<T>(this IEnumerable<T> source) => source == null || !source.Any();

        public static void AddRange<T>(this ICollection<T> target, IEnumerable<T> items)
        {
            if (items == null)
            {
                return;
            }
            foreach (T item in items.ToList())
            {
                target.Add(item);
            }
        }

        public static void ForEach<T>(this IEnumerable<T> source, Action<T> action)
        {
            foreach (T item in source.ToList())
            {
                action(item);
            }
        }
    }
}
