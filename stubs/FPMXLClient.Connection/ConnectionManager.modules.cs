// Stand-in for FPMXLClient.Connection.ConnectionManager, part of a library of the product that the repository does not hold.
// This part holds the connection of each module (Data Manager, Books and its process, Files Management, EVDRE migration):
// the module keeps a descriptor; it is connected while a connection with that descriptor is open, and its connection is
// that open one. Setting a module's descriptor raises the module's event.
using System;
using FPMXLClient.Common;

namespace FPMXLClient.Connection
{
    public partial class ConnectionManager
    {
        private static ConnectionDescriptor _dataManagerDescriptor;
        private static ConnectionDescriptor _booksDescriptor;
        private static ConnectionDescriptor _filesManagementDescriptor;
        private static IConnection _filesManagementConnection;

        public static event EventHandler DataManagerConnectionChanged;
        public static event EventHandler BooksConnectionChanged;
        public static event EventHandler FileManagementConnectionChanged;

        public static dynamic DataManagerConnectionDescriptor
        {
            get => _dataManagerDescriptor;
            set { _dataManagerDescriptor = value as ConnectionDescriptor; DataManagerConnectionChanged?.Invoke(null, EventArgs.Empty); }
        }
        // Without a connection of its own, the Data Manager works with the active connection if it is the planning server's,
        // which has a Data Manager; it is connected only through its own.
        public static IConnection DataManagerConnection => TryGet(_dataManagerDescriptor) ?? (_activeDescriptor != null && _activeDescriptor.IsBpc() ? TryGet(_activeDescriptor) : null);
        public static bool DataManagerConnected => TryGet(_dataManagerDescriptor) != null;
        public static dynamic DataManagerApplication => DataManagerConnection?.GetActiveApplication();
        public static void DisconnectDataManager() { if (_dataManagerDescriptor != null) DataManagerConnectionDescriptor = null; }

        public static dynamic BooksConnectionDescriptor
        {
            get => _booksDescriptor;
            set { _booksDescriptor = value as ConnectionDescriptor; BooksConnectionChanged?.Invoke(null, EventArgs.Empty); }
        }
        public static dynamic BooksConnection => TryGet(_booksDescriptor);
        public static bool BooksConnected => TryGet(_booksDescriptor) != null;
        public static void DisconnectBooks() { if (_booksDescriptor != null) BooksConnectionDescriptor = null; }
        public static dynamic BooksProcessConnection => TryGet(BooksProcessConnectionDescriptor as ConnectionDescriptor);
        public static dynamic GetBookProcessApplication() => TryGet(BooksProcessConnectionDescriptor as ConnectionDescriptor)?.GetActiveApplication();

        // Files Management: the connection a caller sets (a file-service connection) else the open one of the descriptor.
        public static dynamic FilesManagementConnectedServerDescriptor
        {
            get => _filesManagementDescriptor;
            set { _filesManagementDescriptor = value as ConnectionDescriptor; FileManagementConnectionChanged?.Invoke(null, EventArgs.Empty); }
        }
        public static IConnection FilesManagementConnection
        {
            get => _filesManagementConnection ?? TryGet(_filesManagementDescriptor);
            set => _filesManagementConnection = value;
        }
        public static bool FilesManagementConnected => FilesManagementConnection != null;
        public static dynamic GetFileManagementApplication() => FilesManagementConnection?.GetActiveApplication();

        // The planning server keeps the documents: its connections can manage files, as can a file-service connection.
        public static bool CanManageFiles(object connectionDescriptor)
        {
            if (connectionDescriptor is IFileServiceConnection)
                return true;
            var descriptor = connectionDescriptor as ConnectionDescriptor ?? (connectionDescriptor as IConnection)?.GetConnectionDescriptor() as ConnectionDescriptor;
            return descriptor != null && descriptor.IsBpc();
        }
        public static bool HasConnectedFileServiceConnection() => OpenDescriptors().Exists(d => TryGet(d) is IFileServiceConnection);

        public static dynamic MigrationConnectionDescriptor { get; set; }
        public static dynamic MigrationConnection => TryGet(MigrationConnectionDescriptor as ConnectionDescriptor);
        public static bool MigrationConnected => MigrationConnection != null;
    }
}
