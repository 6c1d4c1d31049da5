/*
 * Ties the Books module to shared ConnectionManager state: the descriptor reads and writes
 * BooksConnectionDescriptor and IsConnected reports BooksConnected. With no filter override, the
 * base class's Check and ChangeConnection offer every connected user connection.
 */
using FPMXLClient.Common;
using FPMXLClient.Connection;

namespace FPMXLClient
{
    /// <summary>
    /// Connection manager for the Books module
    /// </summary>
    public class BooksModuleConnectionManager : ModuleConnectionManager
    {
        protected BooksModuleConnectionManager() { }

        public override ConnectionDescriptor ConnectionDescriptor
        {
            get { return ConnectionManager.BooksConnectionDescriptor; }
            protected set { ConnectionManager.BooksConnectionDescriptor = value; }
        }

        protected override bool IsConnected()
        {
            return ConnectionManager.BooksConnected;
        }

        /// <summary>
        /// The single shared instance; the protected constructor blocks direct creation outside
        /// subclasses.
        /// </summary>
        public static readonly BooksModuleConnectionManager Instance = new BooksModuleConnectionManager();
    }
}
