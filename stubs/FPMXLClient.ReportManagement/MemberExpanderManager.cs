// Stand-in for FPMXLClient.ReportManagement.MemberExpanderManager, part of a library of the product that the repository does not hold.
// Member recognition's expander lists a member's ancestors, its parent first (the total after its members).
using System;
using System.Collections.Generic;
using FPMXLClient.OlapUtilities;

namespace FPMXLClient.ReportManagement
{
    public partial class MemberExpanderManager
    {
        public static global::WPFUILayer.View.MemberRecognition.IMemberExpander Get(object memberRecognition) => new AncestorExpander();

        private class AncestorExpander : global::WPFUILayer.View.MemberRecognition.IMemberExpander
        {
            public IEnumerable<Member> Expand(Member m, global::FPMXLClient.Common.MemberExpandParameters parameters)
            {
                for (var parent = m.Parent as Member; parent != null; parent = parent.Parent as Member)
                    yield return parent;
            }
        }
    }
}
