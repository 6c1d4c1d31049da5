// Stand-in for FPMXLClient.Connection.ProviderSupport (part of a library of the product that the repository does not hold): the
// capabilities that a connection to the local server (which plays every provider) has. Custom members: it keeps them per sheet on
// their hierarchy (Hierarchy.custommembers.cs), so the custom-member import and export list its connections.
using System.Linq;
using FPMXLClient.Common;

namespace FPMXLClient.Connection
{
    public partial class ProviderSupport
    {
        private static readonly ProviderCapability[] LocalServerCapabilities = { ProviderCapability.CustomMembers };

        private static bool LocalServerHas(object conDesc, object capability) =>
            conDesc is ConnectionDescriptor && capability is ProviderCapability wanted && LocalServerCapabilities.Contains(wanted);
    }
}
