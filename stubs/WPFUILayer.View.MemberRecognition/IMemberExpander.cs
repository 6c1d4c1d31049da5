// Stand-in for WPFUILayer.View.MemberRecognition.IMemberExpander, part of a library of the product that the repository does not hold.
// Members are the ones src/ uses (src takes the expansion's members as a list).
using System;

namespace WPFUILayer.View.MemberRecognition
{
    public partial interface IMemberExpander
    {
        global::System.Collections.Generic.IEnumerable<global::FPMXLClient.OlapUtilities.Member> Expand(global::FPMXLClient.OlapUtilities.Member m, global::FPMXLClient.Common.MemberExpandParameters arg1);
    }
}
