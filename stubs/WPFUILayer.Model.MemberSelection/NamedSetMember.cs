// Stand-in for WPFUILayer.Model.MemberSelection.NamedSetMember, part of a library of the product that the repository does not hold.
// Members are the ones src/ uses; they keep what is set on them and answer neutral values.
using System;

namespace WPFUILayer.Model.MemberSelection
{
    public partial class NamedSetMember
    {
        public NamedSetMember(global::FPMXLClient.Common.NamedSet namedSet) {  }
        public dynamic NamedSet { get; set; }
    }
}
