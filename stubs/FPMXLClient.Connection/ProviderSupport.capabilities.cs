// Stand-in for FPMXLClient.Connection.ProviderSupport (part of a library of the product that the repository does not hold): the
// capabilities that a connection to the local server (which plays every provider, so any provider name is its) has. Custom members:
// it keeps them per sheet on their hierarchy (Hierarchy.custommembers.cs), so the custom-member import and export list its
// connections, and a model that loads, a Word document and a presentation that open load those their files keep
// (CUSTOM_MEMBER, DisableRelations and CustomDimension, as src asks there); the import's validity step lists a connection
// with ScenarioWorkflow.
using System.Linq;
using FPMXLClient.Common;

namespace FPMXLClient.Connection
{
    public partial class ProviderSupport
    {
        private static readonly ProviderCapability[] LocalServerCapabilities = { ProviderCapability.CustomMembers, ProviderCapability.CUSTOM_MEMBER,
            ProviderCapability.DisableRelations, ProviderCapability.CustomDimension, ProviderCapability.ScenarioWorkflow };

        private static bool LocalServerHas(object conDesc, object capability) =>
            (conDesc is ConnectionDescriptor || conDesc is string) && capability is ProviderCapability wanted && LocalServerCapabilities.Contains(wanted);
    }
}
