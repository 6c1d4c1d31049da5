// Stand-in for FPMXLClient.Connection.ConnectionManager, part of a library of the product that the repository does not hold.
// This part finds the open connection a model (application) was read through.
using System.Linq;

namespace FPMXLClient.Connection
{
    public partial class ConnectionManager
    {
        public static dynamic GetConnection(global::FPMXLClient.OlapUtilities.OlapApplication application) =>
            application == null ? null : GetAllInitializedConnections().Values.OfType<ConnectionImpl>().FirstOrDefault(c => c.HasApplication(application));
    }
}
