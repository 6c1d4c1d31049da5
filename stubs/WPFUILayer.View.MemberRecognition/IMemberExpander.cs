// Stand-in for WPFUILayer.View.MemberRecognition.IMemberExpander, part of a library of the product that the repository does not hold.
// Members are the ones src/ uses; they keep what is set on them and answer neutral values.
using System;

namespace WPFUILayer.View.MemberRecognition
{
    public partial interface IMemberExpander
    {
        dynamic Expand(global::FPMXLClient.OlapUtilities.Member m, global::FPMXLClient.Common.MemberExpandParameters arg1);
    }
}
