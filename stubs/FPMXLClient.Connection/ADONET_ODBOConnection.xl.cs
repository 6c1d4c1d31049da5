// Stand-in for FPMXLClient.Connection.ADONET_ODBOConnection, part of a library of the product that the repository does not hold.
// This part gives the type the base that src/ converts it to.
using System;

namespace FPMXLClient.Connection
{
    public partial class ADONET_ODBOConnection : ODBOConnection
    {
    }
}
