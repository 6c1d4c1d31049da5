// Stand-in for FPMXLClient.OlapUtilities.Member, part of a library of the product that the repository does not hold.
// The general kind of a member: a plain member here; a local member (FPMXLClient.Common.LocalMember) says so.
namespace FPMXLClient.OlapUtilities
{
    public partial class Member
    {
        public virtual global::FPMXLClient.Common.MemberGeneralType MemberGeneralType => global::FPMXLClient.Common.MemberGeneralType.Member;
    }
}
