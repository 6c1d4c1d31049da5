// Stand-in for FPMXLClient.Common.Values, part of a library of the product that the repository does not hold.
// Members are the ones src/ uses; they keep what is set on them and answer neutral values.
using System;

namespace FPMXLClient.Common
{
    public partial class Values
    {
        public static void Add(global::FPMXLClient.OlapUtilities.Variables.IVariableMemberSelection variableMemberSelection) { }
    }
}
