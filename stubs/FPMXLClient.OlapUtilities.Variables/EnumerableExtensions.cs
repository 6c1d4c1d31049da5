// Stand-in for FPMXLClient.OlapUtilities.Variables.EnumerableExtensions, part of a library of the product that the repository does not hold.
// Members are the ones src/ uses; they keep what is set on them and answer neutral values.
using System;

namespace FPMXLClient.OlapUtilities.Variables
{
    public partial class EnumerableExtensions
    {
        public static bool IsNullOrEmpty<TItem>(object variable) => default;
    }
}
