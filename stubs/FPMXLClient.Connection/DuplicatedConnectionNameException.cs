// Stand-in for FPMXLClient.Connection.DuplicatedConnectionNameException, part of a library of the product that the repository does not hold.
// Raised when a connection is kept under a name that another saved connection has (UserConnection.EndEdit); its
// Message (Exception's) names the connection.
using System;

namespace FPMXLClient.Connection
{
    public partial class DuplicatedConnectionNameException : System.Exception
    {
        public DuplicatedConnectionNameException(string message) : base(message) { }
    }
}
