// Stand-in for FPMXLClient.Tasks.MemberPropertyParameters, part of a library of the product that the repository does not hold.
// Members are the ones src/ uses; they keep what is set on them and answer neutral values.
using System;

namespace FPMXLClient.Tasks
{
    public partial class MemberPropertyParameters
    {
        public MemberPropertyParameters(global::FPMXLClient.OlapUtilities.Property property) {  }
    }
}
