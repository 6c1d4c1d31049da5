// Stand-in for an extension method of FPMXLClient.Common, part of a library of the product that the repository
// does not hold: IfNotNull applies a function to an object that is there and gives the default result otherwise.
using System;

namespace FPMXLClient.Common
{
    public static partial class ObjectExtensions
    {
        public static TResult IfNotNull<T, TResult>(this T source, Func<T, TResult> selector) where T : class
            => source == null ? default(TResult) : selector(source);
    }
}
