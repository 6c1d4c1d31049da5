// Stand-in for WPFUILayer.Model.MemberSelection.NamedSetMember, part of a library of the product that the repository does not hold.
// This part gives the type the base that src/ converts it to.
using System;

namespace WPFUILayer.Model.MemberSelection
{
    public partial class NamedSetMember : global::FPMXLClient.OlapUtilities.Member
    {
    }
}
