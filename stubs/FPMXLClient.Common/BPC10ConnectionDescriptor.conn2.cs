// Stand-in for FPMXLClient.Common.BPC10ConnectionDescriptor, part of a library of the product that the repository does not hold.
// This part keeps whether the descriptor authenticates with SAML (false until set).
namespace FPMXLClient.Common
{
    public partial class BPC10ConnectionDescriptor
    {
        public bool UseSaml { get; set; }
        public bool IsSaml() => UseSaml;
    }
}
