// Stand-in for FPMXLClient.Connection.ConnectionManager, part of a library of the product that the repository does not hold.
// This part tells the modules (Data Manager, Books, Files Management) that their connection opened or closed, when the
// connection of the descriptor they keep does: what the add-in reads of the connected user (its tasks) then changes.
using System;
using FPMXLClient.Common;

namespace FPMXLClient.Connection
{
    public partial class ConnectionManager
    {
        private static void RaiseModuleConnectionsChanged(ConnectionDescriptor descriptor)
        {
            if (descriptor.Equals(_dataManagerDescriptor))
                DataManagerConnectionChanged?.Invoke(null, EventArgs.Empty);
            if (descriptor.Equals(_booksDescriptor))
                BooksConnectionChanged?.Invoke(null, EventArgs.Empty);
            if (descriptor.Equals(_filesManagementDescriptor))
                FileManagementConnectionChanged?.Invoke(null, EventArgs.Empty);
        }
    }
}
