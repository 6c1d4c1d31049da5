// Stand-in for FPMXLClient.Connection.BPC10Connection, part of a library of the product that the repository does not hold.
// This part makes the planning server's connection a work status connection: the work status of a model is the local
// server's (LocalServer.Workstatus.cs).
using FPMXLClient.Common;

namespace FPMXLClient.Connection
{
    public partial class BPC10Connection : IWorkstatusConnection
    {
        public IWorkstatusDimensionsProvider GetWorkstatusDimensionsProvider(object applicationName) =>
            new BPC10WorkstatusDimensionsProvider(this, applicationName as string);
    }
}
