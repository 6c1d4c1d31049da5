// Stand-in for FPMXLClient.Common.StringExtensions, part of a library of the product that the repository does not hold.
// Members are the ones src/ uses: Split(string separator) is an extension method of string.
using System;
using System.Collections.Generic;

namespace FPMXLClient.Common
{
    public static partial class StringExtensions
    {
        public static List<string> Split(this string source, string separator)
            => source == null ? new List<string>() : new List<string>(source.Split(new[] { separator }, StringSplitOptions.None));
    }
}
