// Stand-in for FPMXLClient.Connection.ConnectionManager (the product's connection library, not in the repository): the
// open connection that an application (a model) was opened from.
using System.Linq;

namespace FPMXLClient.Connection
{
    public partial class ConnectionManager
    {
        private static IConnection ConnectionOf(global::FPMXLClient.OlapUtilities.OlapApplication application) =>
            GetAllInitializedConnections().Values.FirstOrDefault(connection => ReferenceEquals(connection.GetApplication(application), application));
    }
}
