// Stand-in for FPMXLClient.Connection.ConnectionImpl, part of a library of the product that the repository does not hold.
// This part tells whether a model (application) was read through this connection.
namespace FPMXLClient.Connection
{
    public partial class ConnectionImpl
    {
        internal bool HasApplication(global::FPMXLClient.OlapUtilities.OlapApplication application) => _applications.ContainsValue(application);
    }
}
