// Stand-in for FPMXLClient.Common.MembersFilterByProperty, part of a library of the product that the repository does not hold.
// Members are the ones src/ uses; they keep what is set on them and answer neutral values.
using System;

namespace FPMXLClient.Common
{
    public partial class MembersFilterByProperty
    {
        public static dynamic Filter(object filteringRules, System.Collections.Generic.List<global::FPMXLClient.OlapUtilities.Member> members, object application) => default;
    }
}
