// Stand-in for WPFUILayer.View.MemberRecognition.ResolveAmbigMember, part of a library of the product that the repository does not hold.
// Members are the ones src/ uses; they keep what is set on them and answer neutral values.
using System;

namespace WPFUILayer.View.MemberRecognition
{
    public partial class ResolveAmbigMember
    {
        public ResolveAmbigMember() {  }
        public string memberName { get; set; }
        public dynamic memberUniqueName { get; set; }
    }
}
