// Stand-in for FPMXLClient.Common.ConnectionDescriptor (the product's common library, not in the repository):
// whether the connection's reports may be moved to another application or environment.
namespace FPMXLClient.Common
{
    public partial class ConnectionDescriptor
    {
        public bool SupportApplicationIndependant { get; set; }

        public bool SupportEnvironmentIndependant()
        {
            return false;
        }
    }
}
