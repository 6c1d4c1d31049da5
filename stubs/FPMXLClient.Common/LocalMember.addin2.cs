// Stand-in for FPMXLClient.Common.LocalMember, part of a library of the product that the repository does not hold.
// A local member tells its general kind.
namespace FPMXLClient.Common
{
    public partial class LocalMember
    {
        public override MemberGeneralType MemberGeneralType => MemberGeneralType.LocalMember;
    }
}
