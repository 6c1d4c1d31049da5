// Stand-in for FPMXLClient.Connection.ConnectionManager, part of a library of the product that the repository does not hold.
// This part raises DefaultConnectionChanged when a document's default connection is set (OfficeConnectionContainer).
using System;

namespace FPMXLClient.Connection
{
    public partial class ConnectionManager
    {
        internal static void OnDefaultConnectionChanged() => DefaultConnectionChanged?.Invoke(null, EventArgs.Empty);
    }
}
