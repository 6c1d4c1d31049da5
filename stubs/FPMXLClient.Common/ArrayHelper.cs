// Stand-in for FPMXLClient.Common.ArrayHelper, part of a library of the product that the repository does not hold.
// Members are the ones src/ uses: appending one value to an array, in place (ref) or as a new array.
using System;

namespace FPMXLClient.Common
{
    public partial class ArrayHelper
    {
        public static void AddValue<TItem>(ref TItem[] array, TItem value)
        {
            array = AddValue(array, value);
        }

        public static TItem[] AddValue<TItem>(TItem[] array, TItem value)
        {
            TItem[] source = array ?? new TItem[0];
            TItem[] result = new TItem[source.Length + 1];
            Array.Copy(source, result, source.Length);
            result[source.Length] = value;
            return result;
        }
    }
}
